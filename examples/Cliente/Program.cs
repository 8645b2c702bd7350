// Does the desktop client's part: creates KNmSolpe, as the client would through COM, and calls it.
// Arguments: the server's host, its port, a user and a text to send (an SQL line).
using System;
using System.Runtime.InteropServices;
using KNmSolpeBD;
namespace Cliente
{
    class Program
    {
        /// <summary>
        /// Shows an array as its elements in brackets, comma-separated, one level deep; any other
        /// value goes through Convert.ToString.
        /// </summary>
        static string Texto(object valor)
        {
            return valor is object[] arreglo ? "[" + string.Join(", ", arreglo) + "]" : Convert.ToString(valor);
        }

        static void Main(string[] args)
        {
            var componente = new KNmSolpe();
            try
            {
                componente.Set_Appserver(args[0], args[1]);
                // The user goes in as the first element of the login array; code 1 means the login
                // was rejected, and the remaining calls are skipped.
                int codigo = componente.ProgramLogin(new object[] { args[2] }, out object datos, out string error);
                Console.WriteLine("ProgramLogin: " + codigo + " " + error);
                if (codigo == 1)
                    return;
                Console.WriteLine("BuscarFechaServidor: " + componente.BuscarFechaServidor());
                object parametros = DBNull.Value;
                object propietario = null;
                // The same text goes out as AS_GetRecords' CommandText, with DBNull as Params, and
                // then to EjecutarSQL.
                object registros = componente.AS_GetRecords("Consulta", -1, out int recsOut, 0, args[3], ref parametros, ref propietario);
                Console.WriteLine("AS_GetRecords: " + Texto(registros) + ", RecsOut " + recsOut);
                codigo = componente.EjecutarSQL(new object[] { args[3] }, out datos, out error);
                Console.WriteLine("EjecutarSQL: " + codigo + " " + Texto(datos) + " " + error);
            }
            catch (COMException Ex)
            {
                // Server faults and failed calls arrive as COMException; other exceptions, such as
                // those from too few arguments, are not caught, though finally still runs.
                Console.WriteLine("COMException: " + Ex.Message);
            }
            finally
            {
                // Runs after the early return too, closing the component's channel.
                componente.Dispose();
            }
        }
    }
}
