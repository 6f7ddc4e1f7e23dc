using System;
using System.Collections.Generic;
using tps.ie;
using info;
using arg;

namespace handler
{
    struct HelpHandler : BaseHandler
    {
        static public bool Is(string arg)
        {
            // Exact, case-sensitive match on -h or --help only.
            return ((String.Compare(arg, "-h") == 0 || String.Compare(arg, "--help") == 0) ? true : false);
        }

        public bool op_FunctionCall()
        {
            Help.Show();
            return true;
        }
    }

    public sealed class ExportHandler : FileHandler
    {
        public ExportHandler()
            : base()
        {

        }

        unsafe private DexFormat* getFormat()
        {
            DexFormat* format = Module1.act(Module1.acs(), format_id.FORMAT_ID.CIVIL_FORMAT_ID_EXPORT);
            GC.KeepAlive(this);
            return format;
        }

        #region Private function
        /// <summary>
        /// Replaces any existing output file with a fresh copy of the civil seed file.
        /// </summary>
        void CreateOutputFile()
        {
            if (System.IO.File.Exists(ofile_))
                System.IO.File.Delete(ofile_);

            string fseed = info.Civil.FileSeed;
            System.IO.File.Copy(fseed, ofile_);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns false without touching the output when the input file is missing. The repository
        /// name is set only after the seed copy succeeds.
        /// </summary>
        bool InitExport()
        {
            if (!System.IO.File.Exists(ifile_))
            {
                GC.KeepAlive(this);
                return false;
            }

            CreateOutputFile();
            geometry.Repository.Name = ifile_;
            GC.KeepAlive(this);
            return true;
        }
        #endregion

        protected sealed override bool DoExec()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Base class for the extractors. It holds the job data, the output export items and the
    /// dataset pointer; the pointers are not owned or freed here.
    /// </summary>
    public class Extractor
    {
        private List<geometry.ieexport.IExportItem> items_;
        private unsafe DexDataset* ds_;
        private unsafe DexData* iedata_;

        public unsafe Extractor(DexData* iedata, List<geometry.ieexport.IExportItem> items, DexDataset* ds)
        {
            items_ = items;
            ds_    = ds;
            iedata_ = iedata;
        }

        public List<geometry.ieexport.IExportItem> Items
        {
            set
            {
                items_ = value;
            }

            get
            {
                return items_;
            }
        }

        public unsafe DexData* IeData
        {
            get
            {
                return iedata_;
            }
        }
        public unsafe tps.ie.DexDataset* Ds
        {
            get
            {
                return ds_;
            }
        }
    }

    public sealed class RoadExtractor : Extractor
    {
        public unsafe RoadExtractor(DexData* iedata, List<geometry.ieexport.IExportItem> items, DexDataset* ds)
            :base(iedata, items, ds)
        {

        }

        /// <summary>
        /// A line runs from the middle element's previous point when it has one, otherwise from the
        /// first element. The middle point is then stored as the previous point of last, so
        /// consecutive calls chain their segments end to end.
        /// </summary>
        static private void AddVLine(value.VElem first, value.VElem mid, value.VElem last, geometry.ieexport.VAlignment val)
        {
            if (mid.PrevPoint != null)
                val.addItem(geometry.CurveLine.toLine(mid.PrevPoint, wrapper.WPoint3d.toPoint(mid)));
            else
                val.addItem(geometry.CurveLine.toLine(first, mid));
            last.PrevPoint = wrapper.WPoint3d.toPoint(mid);
        }

        unsafe public void op_FunctionCall()
        {
            throw new NotImplementedException();
        }
    }

    public sealed partial class SurfaceExtractor : Extractor
    {
        public unsafe SurfaceExtractor(DexData* iedata, List<geometry.ieexport.IExportItem> items, DexDataset* ds)
			: base(iedata, items, ds)
        {

        }

        /// <summary>
        /// Does nothing without an item list or dataset. Surfaces that have zero or negative
        /// triangle counts are skipped.
        /// </summary>
        unsafe public void op_FunctionCall()
        {
            if (Items == null || Ds == null)
                return;

            int surfacenum = Module1.adj(Ds);
            for (int i = 0; i < surfacenum; ++i)
            {
                DexSurface* sf = Module1.adi(Ds, i);
                if (Module1.yi(sf) <= 0)
                    continue;

                CreateTriangleSurface(sf);
            }
        }

        unsafe private void CreateTriangleSurface(DexSurface* surface)
        {
            throw new NotImplementedException();
        }
    }

    public sealed class ItemExtractor : Extractor
    {
        public unsafe ItemExtractor(DexData* iedata, List<geometry.ieexport.IExportItem> items, DexDataset* ds)
            : base(iedata, items, ds)
        {

        }

        unsafe public void op_FunctionCall()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Collects layers by name from job data. The dictionary starts empty and is never null.
    /// </summary>
    public sealed class LevelExtractor
    {
        private unsafe DexData* ieData_;
        private Dictionary<string, layer.Layer> levels_;

        public unsafe LevelExtractor(DexData* ieData)
        {
            ieData_ = ieData;
            levels_ = new Dictionary<string, layer.Layer>();
        }

        public unsafe DexData* IeData
        {
            get
            {
                return ieData_;
            }
        }

        public Dictionary<string, layer.Layer> Levels
        {
            get
            {
                return levels_;
            }
        }

        unsafe public void op_FunctionCall()
        {
            throw new NotImplementedException();
        }
    }
}

namespace geometry.ieimport
{
    public sealed partial class Alignment : IDisposable
    {
        private Halignment hal_;
        private Valignment val_;

        unsafe private DexData* data_;
        unsafe private DexHorizontalAlignment* dexhal_;
        unsafe private DexVerticalAlignment* dexval_;
        private string name_;
    	private string sync_id_;
	    private string sname_;

        unsafe private DexAlignment* al_;
        public unsafe Alignment(string name)
        {
            hal_  = null;
            val_  = null;
            data_ = null;
            dexhal_ = null;
            dexval_ = null;
            name_   = name;
            sync_id_ = null;
            sname_   = null;

            al_      = null;
        }

        public Halignment HorAlignment
        {
            set
            {
                hal_ = value;
            }

            get
            {
                return hal_;
            }
        }

        public Valignment VerAlignment
        {
            set
            {
                val_ = value;
            }

            get
            {
                return val_;
            }
        }

        /// <summary>
        /// A null part is ignored. Otherwise it is registered with the data's part list and
        /// attached to the alignment.
        /// </summary>
        unsafe private void addAligment(DexAlignment* al, IDexAlignmentPart* aligment)
        {
            if (aligment != null)
            {
                Module1.aen(Module1.aem(data_), aligment);
                Module1.ael(al, aligment);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The original name is kept as the sync id before it is replaced. The horizontal half's
        /// name takes priority over the vertical one.
        /// </summary>
        private void updateName()
        {
            sync_id_ = name_;

            if (hal_ != null && hal_.Name != null)
            {
                name_ = hal_.Name;
                GC.KeepAlive(this);
                return;
            }

            if (val_ != null && (val_.Name != null))
                name_ = val_.Name;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// al_ is appended only when no current alignment exists, so repeated calls do not add
        /// duplicates.
        /// </summary>
        unsafe public void addAligments()
        {
            if (currentAligment() == null)
                Module1.aeb(Module1.aln(data_), al_);
            GC.KeepAlive(this);
        }

        unsafe private DexAlignment* currentAligment()
        {
            throw new NotImplementedException();
        }

        private void release()
        {
            throw new NotImplementedException();
        }

        unsafe public void Import(DexData* data)
        {
            throw new NotImplementedException();
        }

        protected void Dispose(Boolean disposing)
        {
            if (disposing) release();
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    public sealed class Alignments
    {
        private Dictionary<string, Alignment> aligns_;

        public Alignments()
        {
            aligns_ = new Dictionary<string, Alignment>();
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown key.
        /// </summary>
        public Alignment op_Subscript(string index)
        {
            Alignment results = aligns_[index];
            GC.KeepAlive(this);
            return results;
        }

        /// <summary>
        /// The related item's sync id is preferred, so halves linked by a relation share one key
        /// and pair up in the same Alignment.
        /// </summary>
        public string getName<T> (T alg) where T:BaseAlignment
        {
            string results;
            if (alg.RelationItem != null && alg.RelationItem.SyncId != null)
                results = alg.RelationItem.SyncId;
            else
                results = alg.SyncId;
            GC.KeepAlive(this);
            return results;
        }

        /// <summary>
        /// A null alignment is ignored. A later vertical alignment with the same key replaces an
        /// earlier one.
        /// </summary>
        public void Add(Valignment alg)
        {
            if (alg == null)
                return;

            string name = getName<Valignment>(alg);
            if (aligns_.ContainsKey(name))
            {
                aligns_[name].VerAlignment = alg;
                GC.KeepAlive(this);
            }
            else
            {
                Alignment item = new Alignment(name);
                item.VerAlignment = alg;
                aligns_[name] = item;
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// A null alignment is ignored. A later horizontal alignment with the same key replaces an
        /// earlier one.
        /// </summary>
        public void Add(Halignment alg)
        {
            if (alg == null)
                return;

            string name = getName<Halignment>(alg);
            if (aligns_.ContainsKey(name))
            {
                aligns_[name].HorAlignment = alg;
                GC.KeepAlive(this);
            }
            else
            {
                Alignment item = new Alignment(name);
                item.HorAlignment = alg;
                aligns_[name] = item;
                GC.KeepAlive(this);
            }
        }

        unsafe public void Import(DexData* data)
        {
            foreach (Alignment item in aligns_.Values)
                item.Import(data);
            GC.KeepAlive(this);
        }
    }
}

namespace handler
{
    public sealed class ImportHandler : FileHandler
    {
        private geometry.ieimport.Alignments algns_ = new geometry.ieimport.Alignments();

        public ImportHandler()
            : base()
        {

        }

        protected sealed override bool DoExec()
        {
            throw new NotImplementedException();
        }
    }
}
