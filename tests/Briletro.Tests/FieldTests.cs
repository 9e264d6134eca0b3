using Xunit;

namespace Briletro.Tests
{
	// Jobs 3, 4, 8 as the player runs them: sign-in at the title, the character check, field entry.
	[Collection("GameMain")]
	public class FieldTests
	{
		[Fact]
		public void SignedInAccountEntersTheFieldWithItsCharacterAsLeaderAndTheMapsEntrants()
		{
			FieldMain field = Play.ToField(out GameMain main);
			Character leader = field.GetLeaderCharacter();
			Character beno = field.fieldContext.characterManager.GetUserOrEnemyById(2);
			int mapId = field.fieldContext.mapManager.mapId;
			Play.Stop(main);

			Assert.Equal(FieldState.WalkNormal, field.GetState());
			Assert.Equal(1001, mapId);
			Assert.Equal(102, leader.NetworkId);
			Assert.Equal("Rika", field.saveData.GetPlayer().name);
			Assert.NotNull(beno);
		}
	}
}
