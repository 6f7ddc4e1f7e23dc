/*
 * Holds a full name plus optional short and feature names. IsValid depends only on the full name.
 */
using System;

namespace geometry
{
    /// <summary>
    /// Names wrapper class
    /// </summary>
    public sealed class Names
    {
        private string name_;
        private string shortName_;
        private string featureName_;

        /// <summary>
        /// Here the short and feature names start as empty strings, whereas the parameterless
        /// constructor leaves all three null.
        /// </summary>
        public Names(string name)
        {
            name_ = name;
            shortName_ = string.Empty;
            featureName_ = string.Empty;
        }

        public Names(string name, string shortName, string featureName)
        {
            name_ = name;
            shortName_ = shortName;
            featureName_ = featureName;
        }

        public Names()
        { }

        public string Name
        {
            get { return name_; }
            set { name_ = value; }
        }

        public string ShortName
        {
            get { return shortName_; }
            set { shortName_ = value; }
        }

        public string FeatureName
        {
            get { return featureName_; }
            set { featureName_ = value; }
        }

        public bool IsValid
        {
            get
            {
                // Null and the empty string both count as invalid; a name made only of spaces
                // still counts as valid.
                bool ret = !string.IsNullOrEmpty(name_);
                System.GC.KeepAlive(this);
                return ret;
            }
        }
    }
}
