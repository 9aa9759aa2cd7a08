// Stand-in for SimpleJSON's JSONNode (namespace SimpleJSON): the only call the game makes is
// JSONNode.Parse(string) (through src/SimpleJSON/JSON.cs); the parsing is done by System.Text.Json.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JsonNode node;

        private JSONNode(JsonNode node)
        {
            this.node = node;
        }

        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JsonNode.Parse(aJSON));
        }
    }
}
