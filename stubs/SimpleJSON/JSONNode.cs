// Stand-in for the SimpleJSON library's JSONNode: the game only asks whether a text parses to a
// node, so a node holds the text it was given.
namespace SimpleJSON
{
    public class JSONNode
    {
        public string Value;

        public static JSONNode Parse(string aJSON)
        {
            return string.IsNullOrEmpty(aJSON) ? null : new JSONNode { Value = aJSON };
        }
    }
}
