/*
 * Callback signature that receives one FriendMenuData and returns nothing.
 */
namespace Briletro {
    public delegate void OnPointerUpFriendMenuButton(FriendMenuData data);
}
