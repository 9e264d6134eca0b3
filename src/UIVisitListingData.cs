/*
 * Holds one visiting-list row: IDs, display name and the row's action-button type.
 */
namespace Briletro
{
public class UIVisitListingData
{
	public int				VisitID;
	public int 				CharacterID;		// キャラクターID
	public string 			CharacterName;		// 名前
	public LegacyUIVisitingButton.ExtendButtonType buttonType;

	public UIVisitListingData()
	{
		
	}
}
}
