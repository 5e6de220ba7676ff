// Stand-in for System.Data.DataSetExtensions' DataTable.AsDataView: Mono's copy of that method
// throws PlatformNotSupportedException. Compiled into ZK_DAL.dll in place of the reference.
namespace System.Data
{
    public static class DataTableExtensions
    {
        /// <summary>A new DataView over the table, as the framework's method gives.</summary>
        public static DataView AsDataView(this DataTable table)
        {
            return new DataView(table);
        }
    }
}
