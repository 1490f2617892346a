/*
 * Maps a nationality number to a country name and to the offset of its flag in a grid of six flags
 * per row. The instance is found in the scene on first use and cached.
 */
using UnityEngine;

public class NationalityManager : MonoBehaviour {
    private static NationalityManager _instance = null;
    /// <summary>
    /// Logs and returns null when no NationalityManager is in the scene.
    /// </summary>
    public static NationalityManager instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType(typeof(NationalityManager)) as NationalityManager;
                if (_instance == null) {
                    Debug.Log("Could not locate an NationalityManager object.  You have to have exactly one NationalityManager in the scene.");
					return null;
                }
            }
            return _instance;
        }
    }
	
	string[] countries = new string[] {"Germany", "Russia", "Austria", "United States", "United Kingdom", "Japan", "Greece",
									"Israel", "Spain", "Italy", "China", "Canada", "Netherlands", "Bouvet Island",
	                                "Sweden", "Portugal", "Bulgaria", "Belgium", "Denmark", "Latvia", "?????", "Poland",
		                            "Slovenia", "Thailand", "Angola", "Jordan", "Iran", "Saudi Arabia", "Cuba", "Cyprus", 
		                            "New Zealand", "Niger", "Bolivia", "Brazil", "Algeria", "Liberia", "South Africa", 
		                            "Nigeria", "Saint Vincent", "Pakistan", "South Korea", "Vietnam"};

/// <summary>
/// Dropping the cache makes the next access search the scene again.
/// </summary>
void OnDisable() {
		_instance = null;	
}

	/// <summary>
	/// num indexes countries directly; a value outside 0 to NationalityCount() - 1 throws
	/// IndexOutOfRangeException.
	/// </summary>
	public string NationalityNameForNum(int num) {
		return countries[num];
	}
	
	/// <summary>
	/// Column is num mod 6 and row is num div 6, scaled by 85.333336 and 73.14286. For example, num
	/// 14 gives column 2, row 2 and an offset of about (170.67, 146.29).
	/// </summary>
	public Vector2 FlagOffsetsForNum(int num) {
		int index = num;
		
		int row = 0;
		while (index >= 6) {
			index -= 6;
			row += 1;
		}
		
		return new Vector2(index * 85.333336f, row * 73.14286f);
	}
	
	public int NationalityCount() {
		return countries.Length;
	}
}
