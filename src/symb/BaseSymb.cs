/*
 * Moves symbology between IGeometry extended data and small value types: level, colour, line or
 * fill style, and weight. Each type can be read from extended-data keys or built from DGN values
 * or exchange-layer pointers, and instanceSymbology writes it back by adding its keys to a
 * geometry. The ExtendedData helpers read a typed value and fall back to a Convert call when the
 * stored type differs. BaseSymb gathers one of each part and writes every non-null part in a
 * single instance call.
 */
using System;
using Bentley.Collections;
using Bentley.DgnPlatformNET;
using Bentley.Geometry.Common;
using tps.ie;

namespace symb
{
	// Helper to access values stored in IGeometry ExtendedData
	public struct ExtendedData
	{
		/// <summary>
		/// Returns false for a null geometry or null extended data; the getters below check
		/// neither, so callers test before calling them.
		/// </summary>
		public static bool ContainsKey(IGeometry geometry, string name)
		{
			if (geometry == null || geometry.ExtendedData == null)
			{
				return false;
			}
			return geometry.ExtendedData.ContainsKey(name);
		}
		/// <summary>
		/// Returns true only when all three keys exist; Color uses this to choose between separate
		/// channels and one packed value.
		/// </summary>
		public static bool ContainsKeys(IGeometry geometry, string key1, string key2, string key3)
		{
			if (geometry != null && (geometry.ExtendedData != null))
			{
				if (geometry.ExtendedData.ContainsKey(key1) && geometry.ExtendedData.ContainsKey(key2) && geometry.ExtendedData.ContainsKey(key3))
				{
					return true;
				}
			}
			return false;
		}

		public static bool ContainsKeys(IGeometry geometry, string key1, string key2)
		{
			if (geometry != null && (geometry.ExtendedData != null))
			{
				if (geometry.ExtendedData.ContainsKey(key1) && geometry.ExtendedData.ContainsKey(key2))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns value when the key is absent. A stored value of another type goes through
		/// Convert.ToUInt32, which throws for text that isn't a number or for a negative number.
		/// Geometry and its ExtendedData must be non-null.
		/// </summary>
		public static uint
		getUint32(IGeometry geometry, string name, uint value)
		{
			uint v = value;
			if (geometry.ExtendedData.ContainsKey(name))
			{
				if (!geometry.ExtendedData.TryGetValueAs<uint>(name, out v))
				{
					v = Convert.ToUInt32(geometry.ExtendedData[name]);
				}
			}
			return v;
		}

		/// <summary>
		/// The int that is read is cast to uint without a check, so -1 comes back as 4294967295;
		/// callers cast it back to int to recover the sign.
		/// </summary>
		public static uint
		getInt32(IGeometry geometry, string name, int value)
		{
			int v = value;
			if (geometry.ExtendedData.ContainsKey(name))
			{
				if (!geometry.ExtendedData.TryGetValueAs<int>(name, out v))
				{
					v = Convert.ToInt32(geometry.ExtendedData[name]);
				}
			}
			return (uint) v;
		}

		/// <summary>
		/// The short is widened and cast to uint, so -1 here also comes back as 4294967295.
		/// </summary>
		public static uint
		getInt16(IGeometry geometry, string name, short value)
		{
			short v = value;
			if (geometry.ExtendedData.ContainsKey(name))
			{
				if (!geometry.ExtendedData.TryGetValueAs<short>(name, out v))
				{
					v = Convert.ToInt16(geometry.ExtendedData[name]);
				}
			}
			return (uint) v;
		}

		public static double
		getDouble(IGeometry geometry, string name, double value)
		{
			double v = value;
			if (geometry.ExtendedData.ContainsKey(name))
			{
				if (!geometry.ExtendedData.TryGetValueAs<double>(name, out v))
				{
					v = Convert.ToDouble(geometry.ExtendedData[name]);
				}
			}
			return v;
		}

		public static bool
		getBool(IGeometry geometry, string name, bool value)
		{
			bool v = value;
			if (geometry.ExtendedData.ContainsKey(name))
			{
				if (!geometry.ExtendedData.TryGetValueAs<bool>(name, out v))
				{
					v = Convert.ToBoolean(geometry.ExtendedData[name]);
				}
			}
			return v;
		}

		/// <summary>
		/// Returns null when the key is absent; there is no default parameter.
		/// </summary>
		public static string
		getString(IGeometry geometry, string name)
		{
			string value = null;
			if (geometry.ExtendedData.ContainsKey(name))
			{
				if (!geometry.ExtendedData.TryGetValueAs<string>(name, out value))
				{
					value = Convert.ToString(geometry.ExtendedData[name]);
				}
			}
			return value;
		}
	}

	// Color structure holding value of Civil Color
	public sealed class Color
	{
		/// <summary>
		/// Packed as 0x00BBGGRR, with red in the low byte.
		/// </summary>
		private uint color_;
		private uint r_, g_, b_;
		/// <summary>
		/// With no geometry or no extended data, the colour stays 0 and counts as by level.
		/// </summary>
		private bool byLayer_ = true;
		public Color(IGeometry geometry)
		{
			if ((geometry != null) && (geometry.ExtendedData != null))
			{
				// Separate channels win over the packed "color" key when all three exist.
				if (ExtendedData.ContainsKeys(geometry, "color_R", "color_G", "color_B"))
				{
					this.r_ = ExtendedData.getUint32(geometry, "color_R", 0x00);
					this.g_ = ExtendedData.getUint32(geometry, "color_G", 0x00);
					this.b_ = ExtendedData.getUint32(geometry, "color_B", 0x00);
					// Each channel keeps only its low byte: r=0x12, g=0x34, b=0x56 gives
					// 0x00563412.
					this.color_ = ((uint)(byte)g_) << 8 | ((byte)r_) | ((uint)(byte)b_) << 16;
				}
				else
				{
					this.color_ = ExtendedData.getUint32(geometry, "color", 0x00);
				}
				// If colorByLevel is absent, getBool returns its true default.
				this.byLayer_ = ExtendedData.getBool(geometry, "colorByLevel", true);
			}
		}
		// Convert a Bentley RgbColorDef to an icm Color
		public Color(Bentley.DgnPlatformNET.RgbColorDef rgb)
		{
			this.r_ = rgb.R;
			this.g_ = rgb.G;
			this.b_ = rgb.B;
			// A colour taken from a DGN definition is never by level.
			this.byLayer_ = false;

			this.color_ = (uint)((byte)g_) << 8 | (uint)((byte)b_) << 16 | (byte)r_;
		}

		public Color(uint value, bool byLayer)
		{
			this.color_ = value;
			this.r_ = (byte)value;
			// Bits 8-15 of value give the green byte: 0x00BBGGRR yields GG.
			this.g_ = (byte)(value >> 8);
			// Bits above 23 are dropped from the channels but kept in color_.
			this.b_ = (byte)(value >> 16);

			this.byLayer_ = byLayer;
		}
		public Color() { }

		// Accesor to get and set fields o the structure
		public uint R { get{return r_;} set{r_ = value;} }
		/// <summary>
		/// Each setter changes one field; color_ and R, G, B are not recomputed from each other.
		/// </summary>
		public uint G { get{return g_;} set{g_ = value;} }
		public uint B { get{return b_;} set{b_ = value;} }
		public uint ColorRefValue { get{return color_;} set{color_ = value;} }
		public bool IsColorByLayer { get{return byLayer_;} set{byLayer_ = value;} }

		// Convert to Bentley RgbColorDef
		public static implicit operator Bentley.DgnPlatformNET.RgbColorDef (Color color)
		{
			// Built from R, G and B only, each cut to its low byte; ColorRefValue is not read.
			return new Bentley.DgnPlatformNET.RgbColorDef((byte)color.R, (byte)color.G, (byte)color.B);
		}

		public int ClosestId(Bentley.DgnPlatformNET.DgnColorMap map)
		{
			var rgb = (Bentley.DgnPlatformNET.RgbColorDef)this;

			uint r = map.FindClosestMatch(ref rgb);

			var res = map.GetColor((int)r);

			// An inexact match gives uint.MaxValue, which the unchecked cast below turns into -1;
			// an exact match gives the colour-map index.
			uint nearestIndex = (rgb.R == res.R && rgb.G == res.G && rgb.B == res.B)? r: uint.MaxValue;

			return (int)nearestIndex;
		}

		// Change the symbology
		public void instanceSymbology(IGeometry geom)
		{
			if (geom != null)
			{
				// Writes both the packed value and the channels, so a later Color(IGeometry) reads
				// the channels.
				geom.ExtendedDataValueSetter.Add("color", this.color_);
				geom.ExtendedDataValueSetter.Add("colorByLevel", this.byLayer_);

				geom.ExtendedDataValueSetter.Add("color_R", this.R);
				geom.ExtendedDataValueSetter.Add("color_G", this.G);
				geom.ExtendedDataValueSetter.Add("color_B", this.B);
			}
		}
	}

	public abstract class BaseStyle
	{
		private int style_;
		private bool byLayer_;

		// Update extended data according to the value of this style
		public abstract void instanceSymbology(IGeometry geom);

		public BaseStyle(IGeometry geometry)
		{
			if (geometry != null && (geometry.ExtendedData != null))
			{
				// getInt32 returns uint, and casting back to int restores a negative code; without
				// the key the style is 0.
				this.style_ = (int)ExtendedData.getInt32(geometry, "style", 0x00);
				// Without a styleByLevel key, the style counts as by level.
				this.byLayer_ = ExtendedData.getBool(geometry, "styleByLevel", true);
			}
		}

		// Default constructor from a dgn file
		public BaseStyle(Bentley.DgnPlatformNET.LevelDefinitionLineStyle style)
		{
			// A line style taken from a DGN level definition is marked as not by level.
			this.style_ = style.Code;
			this.byLayer_ = false;
		}

		public BaseStyle(int style, bool byLayer)
		{
			this.style_ = style;
			this.byLayer_ = byLayer;
		}
		public BaseStyle() { }
		public int Value { get{return this.style_;} set{this.style_ = value;} }
		public bool IsStyleByLayer { get{return this.byLayer_;} set{this.byLayer_ = value;} }
		/// <summary>
		/// Writes the two line-style keys; each derived class decides whether to call it.
		/// </summary>
		protected void updateSymbology(IGeometry geom)
		{
			if (geom != null)
			{
				geom.ExtendedDataValueSetter.Add("styleByLevel", this.byLayer_);
				geom.ExtendedDataValueSetter.Add("style", this.style_);
			}
		}
	}

	public sealed class Width
	{
		private uint weight_;
		private bool byLayer_ = true;

		// Default constructor from dgn file
		public Width(IGeometry geometry)
		{
			if (geometry != null && (geometry.ExtendedData != null))
			{
				// Without a weight key the width is 0; without weightByLevel it counts as by
				// level.
				this.weight_ = ExtendedData.getUint32(geometry, "weight", 0x00);
				this.byLayer_ = ExtendedData.getBool(geometry, "weightByLevel", true);
			}
		}
		public Width(uint w, bool byLayer){this.weight_ = w; this.byLayer_ = byLayer;}
		public Width() {}
		public uint Value { get{return weight_;} set{weight_ = value;} }
		public bool IsWidthByLayer { get{return byLayer_;} set{byLayer_ = value;} }

		// Update extended data according to the value of this width
		public void instanceSymbology(IGeometry geom)
		{
			if (geom != null)
			{
				geom.ExtendedDataValueSetter.Add("weightByLevel", this.byLayer_);
				geom.ExtendedDataValueSetter.Add("weight", this.weight_);
			}
		}
	}

	public sealed class Level
	{
		private string name_;
		private string desc_;
		private uint id_;
		public Level(IGeometry geometry)
		{
			if (geometry != null && (geometry.ExtendedData != null))
			{
				// Only the name and id are read; the description stays null.
				this.name_ = ExtendedData.getString(geometry, "level");
				this.id_ = ExtendedData.getUint32(geometry, "levelId", 0x00);
			}
		}
		public Level(string name, string desc, uint id)
		{
			this.name_ = name;
			this.desc_ = desc;
			this.id_ = id;
		}
		public Level(string name, uint id) { this.name_ = name; this.id_ = id;}
		public Level() {}
		// Only the name comes from the exchange layer; exportItem stamps the level id later.
		public unsafe Level(DexLayer* layer)
		{
			if (layer != null) { this.name_ = Module1.toManagedString((char**)Module1.acg(layer)); }
		}
		public string Name { get{return this.name_;} set{this.name_ = value;} }
		public string Description { get{return this.desc_;} set{this.desc_ = value;} }
		public uint Id { get{return this.id_;} set{this.id_ = value;} }

		// Update extended data according to the value of this level
		public void instanceSymbology(IGeometry geom)
		{
			if (geom != null)
			{
				// An empty name or an id of 0 writes nothing, so any level keys already on the
				// geometry stay as they are.
				if (!string.IsNullOrEmpty(name_)) { geom.ExtendedDataValueSetter.Add("level", this.name_); }
				if (this.id_ != 0) { geom.ExtendedDataValueSetter.Add("levelId", this.id_); }
			}
		}
	}

	// Structure to gather asymbology data
	public class BaseSymb
	{
		private Level level_;
		private Color color_;
		private BaseStyle style_;
		private Width width_;
		public BaseSymb() {}
		public Level Level { get{return level_;} set{level_ = value;} }
		public Color Color { get{return color_;} set{color_ = value;} }
		public Width Width { get{return width_;} set{width_ = value;} }
		public BaseStyle Style { get{return style_;} set{style_ = value;} }

		public unsafe void extract(DexLayer* l)
		{
			// A null layer leaves the current level in place.
			if (l != null)
			{
				level_ = new Level(l);
			}
		}

		// The layer's level and the colour the exchange library resolves for the object (a null
		// object: the layer's own colour); by level when it comes from the layer.
		protected unsafe void extract(DexLayer* layer, DexObject* obj, IDexDrawProperties.EDexDrawType type)
		{
			// Module1.acf fills this through its address; Color(uint, bool) then splits it with
			// red in the low byte.
			uint color;
			extract(layer);
			bool byLayer = Module1.acf(type, obj, &color, layer, null) == EStyleDefinitionObject.ByLayer;
			color_ = new Color(color, byLayer);
		}

		// The level's name, description, id, colour and weight (its own values, none by level).
		protected void extract(LevelDefinitionHandle level, RgbColorDef color)
		{
			level_ = new Level(level.Name, level.Description, (uint)level.LevelId);
			color_ = new Color(color);
			// The width is marked as not by level, like the colour; neither extract touches the
			// style.
			width_ = new Width(level.GetByLevelWeight(), false);
		}

		// Update extended data according to the value of this Symbology
		public virtual void instance(IGeometry geom)
		{
			if (geom != null)
			{
				// Null parts write nothing, so their keys on the geometry keep their earlier
				// values.
				if (level_ != null) { level_.instanceSymbology(geom); }
				if (color_ != null) { color_.instanceSymbology(geom); }
				if (style_ != null) { style_.instanceSymbology(geom); }
				if (width_ != null) { width_.instanceSymbology(geom); }
			}
		}
	}

	// Structure to store area symbology data
	public sealed class AreaStyle : BaseStyle
	{
		/// <summary>
		/// The fill code is kept in the base Value; byLayer_ is the separate fill-by-level flag.
		/// </summary>
		private int mode_;
		/// <summary>
		/// This hides the base class's byLayer_, which stays the line-style flag read from
		/// styleByLevel.
		/// </summary>
		private bool byLayer_ = true; // fillByLayer

		public AreaStyle(IGeometry geometry) : base(geometry)
		{
			if (geometry != null && (geometry.ExtendedData != null))
			{
			    // base(geometry) has already read "style" and "styleByLevel"; the fill style now
			    // replaces Value.
			    this.Value = (int)ExtendedData.getUint32(geometry, "selvatro_fillStyle", 0);
				// Without this key the fill is not by level, unlike the other by-level defaults
				// here, which are true.
				this.byLayer_ = ExtendedData.getBool(geometry, "selvatro_fillStyleByLevel", false);
				this.mode_ = (int)ExtendedData.getInt32(geometry, "fillMode", 0x00);
			}
		}
		/// <summary>
		/// The one flag sets both the style-by-level and the fill-by-level flags.
		/// </summary>
		public AreaStyle(int style, bool byLayer) : base(style, byLayer) { this.byLayer_ = byLayer; }
		public int Mode { get{return this.mode_;} set{this.mode_ = value;} }
		public bool IsFillByLayer { get{return this.byLayer_;} set{this.byLayer_ = value;} }

		/// <summary>
		/// Solid through Sand map to 1 through 5, and anything else to 0; fromInt is the inverse,
		/// turning every other number into None, so 0 and None round-trip.
		/// </summary>
		public static int fromDex(DexDrawAreaProperties.EFillStyleType type)
		{
			if (type == DexDrawAreaProperties.EFillStyleType.eFillStyleType_Solid) { return 1; }
			if (type == DexDrawAreaProperties.EFillStyleType.eFillStyleType_CrossHatchA) { return 2; }
			if (type == DexDrawAreaProperties.EFillStyleType.eFillStyleType_CrossHatchB) { return 3; }
			if (type == DexDrawAreaProperties.EFillStyleType.eFillStyleType_CrossHatchC) { return 4; }
			if (type == DexDrawAreaProperties.EFillStyleType.eFillStyleType_Sand) { return 5; }
			return 0;
		}
		public static DexDrawAreaProperties.EFillStyleType fromInt(int index)
		{
			if (index == 1) { return DexDrawAreaProperties.EFillStyleType.eFillStyleType_Solid; }
			if (index == 2) { return DexDrawAreaProperties.EFillStyleType.eFillStyleType_CrossHatchA; }
			if (index == 3) { return DexDrawAreaProperties.EFillStyleType.eFillStyleType_CrossHatchB; }
			if (index == 4) { return DexDrawAreaProperties.EFillStyleType.eFillStyleType_CrossHatchC; }
			if (index == 5) { return DexDrawAreaProperties.EFillStyleType.eFillStyleType_Sand; }
			return DexDrawAreaProperties.EFillStyleType.eFillStyleType_None;
		}

		// Return an object only if all keys exist in ExtendedData to prevent having default values
		public static AreaStyle init(IGeometry geom)
		{
			if (geom != null && geom.ExtendedData != null)
			{
				if (ExtendedData.ContainsKeys(geom, "selvatro_fillStyle", "selvatro_fillStyleByLevel", "fillMode"))
				{
					return new AreaStyle(geom);
				}
			}
			// Returns null when any key is missing, where the constructor's defaults would be 0
			// and false.
			return null;
		}

		// Update extended data according to the value of this style
		public sealed override void instanceSymbology(IGeometry geom)
		{
			// Writes only the three fill keys; the base line-style keys are not written.
			if (geom != null)
			{
				geom.ExtendedDataValueSetter.Add("selvatro_fillStyle", this.Value);
				geom.ExtendedDataValueSetter.Add("selvatro_fillStyleByLevel", this.byLayer_);
				geom.ExtendedDataValueSetter.Add("fillMode", this.mode_);
			}
		}
	}
}
