using UnityEngine;

	/// <summary>
	/// The options the user sets on this device, kept in PlayerPrefs; an option not set yet is on.
	/// </summary>
	public class ClientOptionData {
		public enum ClientOption {
			RecruitMercenaryMessage,
		}

		private static ClientOptionData _instance;
		public static ClientOptionData instance {
			get {
				if( _instance == null )
					_instance = new ClientOptionData();
				return _instance;
			}
		}

		public bool IsSelectOption( ClientOption option ) {
			return PlayerPrefs.GetInt( "client_option_" + option, 1 ) != 0;
		}
	}
