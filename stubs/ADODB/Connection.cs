// Stand-in for the ADO library (ADODB): a connection is known here only by its connection string,
// which the data-link dialog (stubs/MSDASC) fills in. No database is reached through it.
namespace ADODB
{
    public class Connection
    {
        public string ConnectionString { get; set; } = "";
    }
}
