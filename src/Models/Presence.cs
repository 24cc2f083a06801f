/*
 * Presence row; properties come from same-named ROW elements, else stay null.
 */
namespace CawTab.Models
{
    public class Presence
    {
        public string IDENTIFIER { get; set; }
        public string NAME { get; set; }
        public string DATE { get; set; }
    }
}
