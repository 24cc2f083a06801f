/*
 * Event row; CheckAccessControl sends identifier and pro_id as IDENTIFIER and PROJECT.
 */
namespace CawTab.Models
{
    public class ProjectEvent
    {
        public string pro_id { get; set; }
        public string pro_nome { get; set; }
        public string description { get; set; }
        public string identifier { get; set; }
    }
}
