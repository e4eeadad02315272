using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Containing all vehicles selectable in Showroom.
/// </summary>
public class TCS_PlayerVehicles : ScriptableObject {

    //		Singleton of this script for easy access to this script from others.
    public static TCS_PlayerVehicles instance;
    public static TCS_PlayerVehicles Instance {

        get {

            // Loaded from a Resources asset named "TCS_PlayerVehicles"; null if that asset is
            // absent.
            if (instance == null)
                instance = Resources.Load("TCS_PlayerVehicles") as TCS_PlayerVehicles;

            return instance;

        }

    }

    // Vehicles class.
    [System.Serializable]
	public class Vehicles {

        // Vehicle.
        public GameObject vehicle;

        [Space]

        // Price.
        public float price;
        /// <summary>
        /// Unlocked cars are owned without being bought.
        /// </summary>
        public bool unlocked;

        // Accessible game types.
		[Space]

		public bool selectableForHighway = true;
		public bool selectableForArena = true;

    }

    // All vehicles.
    public Vehicles[] vehicles;

}
