/*
 * Plain holder for one layer: identifier, name, description, display flag, and area, point and
 * polyline symbology. LayersExtractor fills it from a level and LayersCreator turns it back into
 * one. Members left unset stay null.
 */
namespace layer
{
    /// <summary>
    /// Layer wrapper class
    /// </summary>
    public sealed class Layer
    {
        private string id_;
        private string name_;
        private string desc_;
        private symb.AreaSymb area_;
        private symb.PointSymb point_;
        private symb.PolyLineSymb line_;
        /// <summary>
        /// A layer is shown unless Display is set to false.
        /// </summary>
        private bool display_ = true;

        public Layer()
        { }

        public string Id
        {
            get { return id_; }
            set { id_ = value; }
        }

        public string Name
        {
            get { return name_; }
            set { name_ = value; }
        }

        public string Description
        {
            get { return desc_; }
            set { desc_ = value; }
        }

        public bool Display
        {
            get { return display_; }
            set { display_ = value; }
        }

        public symb.AreaSymb AreaSymb
        {
            get { return area_; }
            set { area_ = value; }
        }

        public symb.PointSymb PointSymb
        {
            get { return point_; }
            set { point_ = value; }
        }

        public symb.PolyLineSymb PolyLineSymb
        {
            get { return line_; }
            set { line_ = value; }
        }
    }
}
