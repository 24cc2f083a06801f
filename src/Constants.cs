/*
 * Holds process-wide settings as public static fields: a password, a SOAP endpoint, a service
 * alias and XML request bodies under an ESPORT root element. None of the fields are readonly, so
 * any code can reassign them for the whole process.
 */
namespace CawTab
{
    public static class Constants
    {
        public static string CedisPass = "YOUR_CEDIS_PASSWORD";

        #region Esport
        public static string SoapUrl = "http://test.services.example/CAWWebServices/cawwebservices.asmx";
        /// <summary>
        /// Starts as an empty string, not null.
        /// </summary>
        public static string EsportCAWWebServiceUrl = "";
        public static string EsportAlias = "YOUR_SERVICE_ALIAS";

        /// <summary>
        /// The alias is written literally into each template, so changing EsportAlias alone leaves
        /// these bodies unchanged.
        /// </summary>
        public static string selectCentros = "<ESPORT><ALIAS>YOUR_SERVICE_ALIAS</ALIAS><HELP>False</HELP></ESPORT>";
        public static string selectReaders = "<ESPORT><ALIAS>YOUR_SERVICE_ALIAS</ALIAS><HELP>False</HELP><INPARAM><LIGHTWEIGHT>True</LIGHTWEIGHT><READERMODEL>7</READERMODEL></INPARAM></ESPORT>";
        public static string selectProjectEvents = "<ESPORT><ALIAS>YOUR_SERVICE_ALIAS</ALIAS><HELP>False</HELP><INPARAM></INPARAM></ESPORT>";
        /// <summary>
        /// Its parameters sit one level deeper than in the other templates, inside an ID element
        /// within INPARAM.
        /// </summary>
        public static string selectAccessControl = "<ESPORT><ALIAS>YOUR_SERVICE_ALIAS</ALIAS><HELP>False</HELP><INPARAM><ID><IDENTIFIER></IDENTIFIER><DISID></DISID><PROJECT></PROJECT><RETURN_FOTO></RETURN_FOTO></ID></INPARAM></ESPORT>";
        /// <summary>
        /// LIGHTWEIGHT is False here but True in selectReaders.
        /// </summary>
        public static string selectPresenceList = "<ESPORT><ALIAS>YOUR_SERVICE_ALIAS</ALIAS><HELP>False</HELP><INPARAM><LIGHTWEIGHT>False</LIGHTWEIGHT><CEN_ID></CEN_ID></INPARAM></ESPORT>";
        #endregion
    }
}
