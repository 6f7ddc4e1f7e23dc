/*
 * Pairs a name with point symbology. Both constructors leave Point holding an empty PointSymb, and
 * only the named constructor sets Name.
 */
using Bentley.DgnECPlugin;
using Bentley.DgnECPlugin.Extensions;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Extensions;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.ECSystem;

namespace symb
{
    /// <summary>
    /// Символ
    /// </summary>
    internal sealed class Symb
    {
        private string name_;
        public Symb(string name)
        {
            name_ = name;
            // The field initializer has already run at this point, so this replaces one empty
            // PointSymb with another.
            point_ = new PointSymb();
        }

        private PointSymb point_ = new PointSymb();

        public Symb()
        { }

        public string Name
        {
            get { return name_; }
            set { name_ = value; }
        }

        /// <summary>
        /// Точка
        /// </summary>
        public PointSymb Point
        {
            get { return point_; }
            set { point_ = value; }
        }
    }
}
