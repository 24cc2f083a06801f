/*
 * Centre row; SoapService fills each property from its same-named ROW element.
 */
namespace CawTab.Models
{
    public class Center
    {
        public string CEN_ID { get; set; }
        public string CEN_NAME { get; set; }
    }
}
