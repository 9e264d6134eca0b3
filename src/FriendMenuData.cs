/*
 * Plain holder for one friend entry: state, IDs, name, block flag and the last popup button
 * pressed.
 */
using UnityEngine;



namespace Briletro {
    public class FriendMenuData{
        public FriendState friendState;
        public int FriendId;
        public int CharacterId;
        public string Name;
        public bool isBlock;
        public FriendPopupButtonType pushedButtonType = FriendPopupButtonType.None;
    }
}
