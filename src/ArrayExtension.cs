/*
 * Grows or shrinks arrays passed by reference by building a new array and assigning it back. Other
 * references to the old array do not see the change.
 */
namespace Briletro
{
	/// <summary>
	/// 配列の要素の追加・削除・大きさ変更（参照で受けた配列を作り直す）。
	/// </summary>
	public static class ArrayExtension
	{
		public static void Add<T>(ref T[] array, T item)
		{
			// A null array counts as empty, so Add on null yields a one-element array.
			int length = (array != null) ? array.Length : 0;
			System.Array.Resize(ref array, length + 1);
			array[length] = item;
		}

		public static void RemoveAt<T>(ref T[] array, int index)
		{
			// Needs a non-null array and 0 <= index < Length. For example, removing index 1 of
			// [a,b,c] copies a, then c, giving [a,c].
			T[] result = new T[array.Length - 1];
			System.Array.Copy(array, 0, result, 0, index);
			System.Array.Copy(array, index + 1, result, index, array.Length - index - 1);
			array = result;
		}

		public static void Resize<T>(ref T[] array, int length)
		{
			System.Array.Resize(ref array, length);
		}
	}
}
