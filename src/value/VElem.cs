/*
 * Mutable record of one vertical element: station, height, length, radius and an integer type,
 * plus a preceding point that callers may set. Values are stored exactly as given; no member
 * checks or derives anything.
 */
using Bentley.DgnECPlugin;
using Bentley.DgnECPlugin.Extensions;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET.Extensions;
using System;
using Bentley.ECSystem;
using wrapper;
using System.Runtime.CompilerServices;

namespace value
{
    /// <summary>
    /// Vertical element
    /// </summary>
    public sealed class VElem
    {
        private double station_;
        private double height_;
        private double length_;
        private double radius_;
        /// <summary>
        /// Integer type code stored as passed; this class gives it no meaning.
        /// </summary>
        private int type_;
        /// <summary>
        /// Holds a reference to the point object, so a PrevPoint assignment shares that object with
        /// the caller.
        /// </summary>
        private WPoint3d prev_point_;

        public VElem(double s, double h, double len, double r, int type)
        {
            station_ = s;
            height_ = h;
            length_ = len;
            radius_ = r;
            type_ = type;
            // Starts with no preceding point; PrevPoint stays null until a caller assigns it.
            prev_point_ = null;
        }

        /// <summary>
        /// Станция
        /// </summary>
        public double Station
        {
            get { return station_; }
            set { station_ = value; }
        }

        /// <summary>
        /// Высота
        /// </summary>
        public double Height
        {
            get { return height_; }
            set { height_ = value; }
        }

        /// <summary>
        /// Длинна
        /// </summary>
        public double Length
        {
            get { return length_; }
            set { length_ = value; }
        }

        /// <summary>
        /// Радиус
        /// </summary>
        public double Radius
        {
            get { return radius_; }
            set { radius_ = value; }
        }

        /// <summary>
        /// Тип
        /// </summary>
        public int Type
        {
            get { return type_; }
            set { type_ = value; }
        }

        /// <summary>
        /// Предыдущая точка
        /// </summary>
        public WPoint3d PrevPoint
        {
            get { return prev_point_; }
            set { prev_point_ = value; }
        }
    }
}
