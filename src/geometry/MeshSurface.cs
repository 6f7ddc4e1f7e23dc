/*
 * Holds a triangulated surface as a list of points and a flat list of 1-based vertex indices, in
 * which every triangle is three indices followed by a 0. Data arrives either from a native
 * DexSurface through Init, which copies the positions and the displayed triangles, or from a host
 * IndexedMesh through toItem, which fan-triangulates each 0-terminated face. exportItem turns the
 * two lists back into a host indexed mesh inside a new EC instance. Import writes them into a
 * newly allocated DexSurface and converts the indices back to 0-based. Both directions depend on
 * the three-indices-then-0 layout of the index list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Geometry.Common;
using Bentley.DgnPlatformNET;
using wrapper;
using geometry.ieexport;
using geometry.ieimport;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using DPoint3d = Bentley.Geometry.DPoint3d;

// ReSharper disable once CheckNamespace
namespace geometry
{
    public sealed class MeshSurface : Item, IExportItem, IImportItem
    {
        /// <summary>
        /// Name of the EC class that exportItem looks up in the schema when the item is built
        /// through the name-only constructors.
        /// </summary>
        private const string field = "MeshSurface";
        private const string feature = "Mesh Surface";
        public MeshSurface() : this(string.Empty)
        {
        }

        /// <summary>
        /// The field and feature come from the constants above, and the given name serves as both
        /// the name and the short name.
        /// </summary>
        public MeshSurface(string name) : this(field, name, name, feature)
        {
        }

        /// <summary>
        /// Both input paths fill these lists and both output paths read them. indexes_ must keep
        /// the three-indices-then-0 pattern, because Import walks it in steps of four.
        /// </summary>
        private List<WPoint3d> points_ = new List<WPoint3d>();
        private List<int> indexes_ = new List<int>();
        /// <summary>
        /// Only toItem writes this field, where it sets the level read from the mesh's extended
        /// data.
        /// </summary>
        private symb.BaseSymb symbology_ = new symb.BaseSymb();
        public MeshSurface(string field_name, string name, string short_name, string feature_name) :
            base(field_name, name, short_name, feature_name) { }

        public List<WPoint3d> Points
        {
            get => points_;
            set => points_ = value;
        }
        public List<int> Indexes {
            get => indexes_;
            set => indexes_ = value;
        }

        public void AddPoint(WPoint3d p)
        {
            points_.Add(p);
        }

        public void AddCoordIndex(int pos)
        {
            indexes_.Add(pos);
        }
        
        /// <summary>
        /// Appends one triangle's three indices without the 0 separator, so callers must add the
        /// separator themselves.
        /// </summary>
        public void AddCoordIndexes(int idx1, int idx2, int idx3)
        {
            AddCoordIndex(idx1);
            AddCoordIndex(idx2);
            AddCoordIndex(idx3);
        }

        #region method

        private unsafe void AddPositions(tps.ie.DexSurface* s)
        {
            // Native positions are appended in index order, so native position i becomes
            // points_[i] and is referred to as index i + 1.
            var posnumber = s->m_positiveNumber;
            for (var i = 0; i != posnumber; ++i)
            {
                var pos = s->Positions(i);
                AddPoint(WPoint3d.toPoint(pos));
            }
        }

        /// <summary>
        /// Fan-triangulates one face given as 1-based indices. For example, face [a,b,c,d] yields
        /// triangles (a,b,c,0) and (a,c,d,0), so n indices give n-2 triangles, each ended by the 0
        /// separator. A
        /// face with fewer than 3 indices is dropped.
        /// </summary>
        private static void AddTriangles(MeshSurface cls, List<int> inds)
        {
            if (inds.Count < 3)
                return;

            cls.AddCoordIndex(inds[0]);
            cls.AddCoordIndex(inds[1]);
            cls.AddCoordIndex(inds[2]);
            cls.AddCoordIndex(0);

            for (var i = 2;  i != inds.Count - 1; ++ i)
            {
                cls.AddCoordIndex(inds[0]);
                cls.AddCoordIndex(inds[i]);
                cls.AddCoordIndex(inds[i + 1]);
                cls.AddCoordIndex(0);
            }
        }

        private unsafe void AddTriangles(tps.ie.DexSurface* s)
        {
            var number = s->m_triangleNumber;
            for (var i = 0; i != number; ++i)
            {
                var trangle = s->Triangles(i);
                // Triangles not marked for display are skipped, so they never reach indexes_.
                if (trangle->IsDisplay())
                {
                    // Native positions are 0-based. Adding 1 makes them 1-based and leaves 0 free
                    // as the separator: native (0,1,2) is stored as 1,2,3,0.
                    AddCoordIndex(trangle->Positions(tps.ie.DexTriangle.EPositionNumber.NO_First) + 1); 
                    AddCoordIndex(trangle->Positions(tps.ie.DexTriangle.EPositionNumber.NO_Second) + 1); 
                    AddCoordIndex(trangle->Positions(tps.ie.DexTriangle.EPositionNumber.NO_Third) + 1);
                    AddCoordIndex(0);
                }
            }
        }

        public static unsafe MeshSurface Init(string name, tps.ie.DexSurface* s)
        {
            {
                // A null surface gives null rather than an empty item.
                if (s == null)
                    return null;

                var cls = new MeshSurface(name);
                cls.AddPositions(s);
                cls.AddTriangles(s);
                return cls;
            }
        }
        
        #endregion

        #region implements IExportItem

        [return: MarshalAs(UnmanagedType.U1)]
        public bool canExport() => isValid();

        /// <summary>
        /// Returns null when Symbology is null.
        /// </summary>
        public string levelName() => Symbology?.Level.Name;

        public void exportSymbology(IGeometry geom)
        {
            // The base symbology is applied first. The item's own symbology is applied after it,
            // and only when both the geometry and the symbology are non-null.
            InstanceSymbology(geom);
            if (geom != null && Symbology != null)
                Symbology.instance(geom);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool isValid() => points_.Count > 0;

        public void InstanceMesh(IECInstance inst)
        {
            // Every exported mesh gets these four flags set to false.
            inst["isCorridorComponent"].NativeValue = false;
            inst["isClosedMesh"].NativeValue = false;
            inst["isTopMesh"].NativeValue = false;
            inst["isBottomMesh"].NativeValue = false;
        }

        public List<IECInstance> exportItem(IECSchema schema, int levelid)
        {
            var mesh = Factory.DefaultFactory.NewIndexedMesh();
            foreach (var point in points_)
            {
                mesh.AddCoord(point);
            }

            foreach (var index in indexes_)
            {
                // The index list, including its 0 separators, is passed on in order, with each
                // value made non-negative.
                mesh.AddCoordIndex(Math.Abs(index));
            }

            try
            {
                // The level id is overwritten with levelid only when both a symbology and its
                // level exist.
                if (Symbology != null && Symbology.Level != null)
                    Symbology.Level.Id = (uint)levelid;
                // FieldName selects the schema class; for items built through the name-only
                // constructors this is "MeshSurface".
                var cls= schema[FieldName];
                var instance = cls.CreateInstance();
                Instance(instance);
                InstanceMesh(instance);

                var geoValue = (IECGeometryValue) instance["Geometry"];
                geoValue.GeometryValue = mesh;
                exportSymbology(geoValue.GeometryValue);

                // The returned list is built from this instance together with the relation
                // instance created for SyncId.
                return GeometryAlgo.CreateInstances(instance, GeometryAlgo.AddECRelationInstance(SyncId, cls, instance, schema));
            }
            catch (Exception e)
            {
                icm.Log.Error($"An Error occurred while running Export function [HAlignment]! [{e}]");
                // Any failure while building the instance is logged and reported as null instead
                // of an exception.
                return null;
            }
        }

        #endregion
        
        #region implements IImportItem

        [return: MarshalAs(UnmanagedType.U1)]
        public bool canImport() => points_.Count > 1;

        public void setNames(Names names)
        {
            Names = names;
            // A feature name already set is kept; only a blank one is replaced by a generated name
            // based on "Surface".
            if (string.IsNullOrWhiteSpace(FeatureName))
                FeatureName = Module1.createName("Surface");
        }

        public void setNotes(string notes)
        {
            Notes = notes;
        }

        /// <summary>
        /// The points become positions and each index triple (1-based and ended by its 0, as toItem
        /// stores them) a triangle; the surface goes on the layer of its level.
        /// </summary>
        public unsafe void Import(tps.ie.DexData* data)
        {
            tps.ie.DexSurface* sf = Module1.yc((tps.ie.DexSurface*)Module1.ye((ulong)sizeof(tps.ie.DexSurface)));
            // indexes_.Count / 4 is the triangle count, because each triangle takes four entries;
            // for example, 8 entries give 2.
            Module1.ya(sf, (ulong)points_.Count);
            Module1.yb(sf, (ulong)(indexes_.Count / 4));
            foreach (var point in points_)
            {
                tps.ie.DexPosition3D pos;
                Module1.xz(sf, point.toPosition(&pos));
            }
            // The i + 2 bound stops before an incomplete group at the end. Subtracting 1 restores
            // native 0-based indices, so the stored group 1,3,4,0 becomes the triangle (0,2,3).
            for (var i = 0; i + 2 < indexes_.Count; i += 4)
            {
                int a = indexes_[i] - 1, b = indexes_[i + 1] - 1, c = indexes_[i + 2] - 1;
                tps.ie.DexTriangle t;
                Module1.xy(sf, Module1.xx(&t, &a, &b, &c));
            }
            // The layer is chosen from the item's Symbology and the value that Module1.alo returns
            // for data.
            Module1.xw(sf, Module1.layerOf(Module1.alo(data), Symbology));
            applySurfaceSymbology(sf, Module1.alo(data));
            Module1.aeb(Module1.aln(data), sf);
        }
        public static IImportItem toItem(IndexedMesh mesh)
        {
            if (mesh == null)
                return null;

            {
                var m = new MeshSurface();
                var pt = new DPoint3d();
                // A level name stored under "level" in the mesh's extended data becomes the item's
                // level, with uint.MaxValue as its id.
                if (mesh.ExtendedData != null && symb.ExtendedData.ContainsKey(mesh, "level"))
                {
                    var level = symb.ExtendedData.getString(mesh, "level");
                    m.symbology_.Level = new symb.Level(level, uint.MaxValue);
                }
                for (int i = 0; i != mesh.GetCoordCount(); ++i)
                {
                    // One unreadable coordinate discards the whole mesh by returning null.
                    if(false == mesh.TryGetCoord(i, out pt))
                        return null;
                    m.AddPoint(CreatePoint(ref pt));
                } 

                var tmp = new List<int>();
                int index; 
                // Indices between 0 separators form one face, and each face is fan-triangulated
                // when its 0 is reached. For example, 1,2,3,4,0,4,5,6 gives (1,2,3) and (1,3,4) at
                // the 0, then (4,5,6) after the loop. An unreadable index also returns null.
                for (int i = 0; i != mesh.GetCoordIndexCount(); ++i)
                {
                    if (false == mesh.TryGetCoordIndex( i, out index))
                        return null;
                    if (0 == index)
                    {
                        AddTriangles(m, tmp);
                        tmp.Clear();
                    }
                    else
                    {
                        tmp.Add(index);
                    } 
                }
                // Flushes the last face, since the host list need not end with a 0. If tmp is
                // empty here, nothing is added.
                AddTriangles(m, tmp);
                return m;
            } 
        }
        
        #endregion

    }
}
