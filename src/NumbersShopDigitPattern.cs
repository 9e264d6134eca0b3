/*
 * Its only member is Four = 4, so the default value 0 has no name.
 */
namespace Briletro {
    //Numbersのショップ:桁数 ※現仕様より多くてもいいように数値を定義しておく
    public enum NumbersShopDigitPattern : byte {
        Four = 4,
    }
}
