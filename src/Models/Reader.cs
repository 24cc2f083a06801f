/*
 * Reader row; its DIS_ID becomes the DISID sent with access checks.
 */
namespace CawTab.Models
{
    public class Reader
    {
        public string DIS_ID { get; set; }
        public string DIS_NAME { get; set; }
    }
}
