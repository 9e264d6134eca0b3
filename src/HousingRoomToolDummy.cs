// Stands in for the missing blank palette slot's tool: like the base operation, it has nothing to do and is done at once
namespace Briletro
{
	public class HousingRoomToolDummy : HousingRoomToolOperator
	{
	}
}
