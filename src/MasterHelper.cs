/*
 * Provides binary searches over arrays or lists of IdData sorted ascending by id. The plain forms
 * return one match, and the range form returns the bounds of the whole run of equal ids.
 */
using System.Collections.Generic;

namespace Briletro {
	public static class MasterHelper {
		/// <summary>
		/// Returns whichever matching element the search reaches first, which for duplicate ids may
		/// be any of them. Returns null on a miss or an empty array.
		/// </summary>
		public static T BinarySearch<T>(int id, T[] idDatas) where T : IdData
		{
			int low = 0;
			int high = idDatas.Length;

			while(low < high) {
				int mid = (low+high)>>1;
				int otherId = idDatas[mid].id;
				if(id < otherId) {
					high = mid;
				} else if(id > otherId) {
					low = mid + 1;
				} else {
					return idDatas[mid];
				}
			}

			return null;
		}

		public static T BinarySearch<T>(int id, List<T> idDatas) where T : IdData
		{
			int low = 0;
			int high = idDatas.Count;
			
			while(low < high) {
				int mid = (low+high)>>1;
				int otherId = idDatas[mid].id;
				if(id < otherId) {
					high = mid;
				} else if(id > otherId) {
					low = mid + 1;
				} else {
					return idDatas[mid];
				}
			}
			
			return null;
		}

		public static bool BinarySearch<T>(int id, T[] idDatas, out int low, out int high) where T : IdData
		{
			low = 0;
			high = idDatas.Length;

			while(low < high) {
				int mid = (low+high)>>1;
				int otherId = idDatas[mid].id;
				if(id < otherId) {
					high = mid;
				} else if(id > otherId) {
					low = mid + 1;
				} else {
					// Walks outward from the hit to both edges of the run, so low ends inclusive
					// and high exclusive. Example: searching 4 in ids 2,4,4,7 hits index 2 and
					// gives low 1 and high 3.
					low = mid - 1;
					while(low >= 0) {
						if(idDatas[low].id != otherId) {
							break;
						}
						--low;
					}
					++low;
					high = mid + 1;
					while(high < idDatas.Length) {
						if(idDatas[high].id != otherId) {
							break;
						}
						++high;
					}
					return true;
				}
			}

			// On a miss, low equals high, at the index where the id would be inserted.
			return false;
		}
	}
}
