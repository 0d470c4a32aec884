using Devart.SytaTor.DataGeneration.Interfaces;

namespace DocumentConversion
{
    /// <summary>
    /// The Oracle module's document converter. Oracle data generation documents are read in
    /// their one current form, so there is nothing to convert.
    /// </summary>
    public class DgDocumentConverter : IDgDocumentConverter
    {
    }
}
