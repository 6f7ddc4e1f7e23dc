/*
 * Holds an alignment as an ordered list of curve pieces plus an optional relation record. Pieces
 * are appended one at a time with addItem, or as straight lines split from a line string by
 * addSegments. Hal and Val only fix the field and feature names passed to Item.
 */
using System;
using System.Collections.Generic;
using Bentley.Geometry;
using Bentley.Geometry.Common;

namespace geometry
{
    public class BaseAlignment : Item
    {
        private List<CurveItem> items_;
        private relation.Item ritem_;
        
        public BaseAlignment(string field_name, string name, string short_name, string feature_name)
               : base(field_name, name, short_name, feature_name)
        {
            this.items_ = new List<CurveItem>();
            this.ritem_ = null;

        }
        public BaseAlignment()
        {
            this.items_ = new List<CurveItem>();
            this.ritem_ = null;

        }

        public List<CurveItem> Items { get { return this.items_; } }
        public relation.Item RelationItem { get { return this.ritem_; } set { this.ritem_ = value; } }

        /// <summary>
        /// Returns the piece at index; an index outside the list throws ArgumentOutOfRangeException
        /// from List.
        /// </summary>
        public CurveItem op_Subscript(int index)
        {
            CurveItem retVal;
            retVal = this.items_[index];
            GC.KeepAlive(this);
            return retVal;
        }

        public void addItem(CurveItem item)
        {
            // Null items are skipped, so this path never puts null into the list.
            if (item != null) this.items_.Add(item);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Adds one line per consecutive pair of points, so 4 points give 3 lines. A line string
        /// with fewer than two points adds nothing.
        /// </summary>
        // The host's LineString is qualified: inside namespace geometry the plain name is the
        // program's own class.
        public void addSegments(Bentley.Geometry.Common.LineString str)
        {
            int count;
            if (str != null)
            {
                count = 0;
                // i is the last point index and count is the index of each segment's first point,
                // so the loop stops one short of the end.
                for (int i = str.GetPointCount() - 1; count < i; /* nothing */)
                {
                    DPoint3d start;
                    DPoint3d end;
                    start = new DPoint3d();
                    end = new DPoint3d();
                    str.TryGetPoint(count, out start);
                    str.TryGetPoint(count + 1, out end);
                    this.items_.Add(CurveLine.toLine(start, end));
                    count++;
                }
            }
            GC.KeepAlive(this);
        }

        public bool isValid()
        {
            bool retVal;
            // Valid means at least one piece, whatever its kind.
            retVal = this.items_.Count > 0;
            GC.KeepAlive(this);
            return retVal;
        }
    }

    public class Hal : BaseAlignment
    {
        /// <summary>
        /// Hal passes 'Alignment' as the field and 'Hal' as the feature; Val passes 'Profile' and
        /// no feature name.
        /// </summary>
        private const string field = "Alignment";
        private const string feature = "Hal";
        public Hal(string name, string short_name)
            : base(field, name, short_name, feature)
        {
        }
    }
    public class Val : BaseAlignment
    {
        private const string field = "Profile";
        public Val(string name, string short_name) : base(field, name, short_name, feature_name: null)
        {
        }
    }
}
