/*
 * Settings that ConfigManager stores as XML; SoapService reads EndPoint and ID.
 */
namespace CawTab.Models
{
    public class AppConfig
    {
        public string ID { get; set; }
        public string EndPoint { get; set; }
        public string Notes { get; set; }
    }
}
