// ReSharper disable once CheckNamespace
namespace geometry.ieimport
{
    /// <summary>
    /// An item read from the drawing (the export job, drawing to exchange file). Import writes it
    /// into the exchange data; Halignment and Valignment are not imported one by one but paired in
    /// Alignments, which imports them together.
    /// </summary>
    public interface IImportItem
    {
        bool canImport();
        void setNames(Names names);
        void setNotes(string notes);
        unsafe void Import(tps.ie.DexData* data);
    }
}
