// Stands in for the missing AIMasterData: the AI master record that AI nodes and link flags are handed (no member is read yet).
namespace Briletro.AI
{
	public class AIMasterData : IdData
	{
	}
}
