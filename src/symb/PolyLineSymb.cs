using System;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.DgnInstance;
using Bentley.Geometry.Common;
using Bentley.DgnECPlugin;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET.Extensions;
using Bentley.DesignSync;
using Bentley.DesignSync.Interfaces;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem.Operations;
using Bentley.DgnECPlugin.Extensions;

namespace symb
{
    /// <summary>
    /// PolyLine symbology
    /// </summary>
    public sealed class PolyLineSymb : BaseSymb
    {
        public PolyLineSymb()
        { }

        /// <summary>
        /// Reads back what instance writes: level, colour, width and line style.
        /// </summary>
        public PolyLineSymb(IGeometry geometry)
        {
            Level = new Level(geometry);
            Color = new Color(geometry);
            Width = new Width(geometry);
            Style = new PolyLineStyle(geometry);
        }

        public unsafe PolyLineSymb(tps.ie.DexData* data, tps.ie.DexPolyLine* line)
        {
            throw new NotImplementedException();
        }

        public PolyLineSymb(LevelDefinitionHandle level, RgbColorDef color)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Line draw properties for the exchange data
        /// </summary>
        public unsafe tps.ie.DexDrawLineProperties* op_Implicit()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Get dgn style
        /// </summary>
        /// <param name="dgnConnection">dgn file</param>
        /// <returns></returns>
        public LevelDefinitionLineStyle getLevelStyle(DgnRepositoryConnection dgnConnection)
        {
            int val = Style == null ? 0 : Style.Value;
            LevelDefinitionLineStyle ret = new LevelDefinitionLineStyle(val, null, dgnConnection.DgnFile);
            System.GC.KeepAlive(this);
            return ret;
        }
    }
}
