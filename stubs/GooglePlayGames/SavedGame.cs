// Stands in for the Google Play Games saved-games API (GooglePlayGames.BasicApi.SavedGame): each saved
// game is a file (and its description a ".desc" file beside it) in persistentDataPath/SavedGames.
// Callbacks answer at once; a game never written reads as zero bytes.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus { Success, TimeoutError, AuthenticationError, BadInputError, InternalError }
	public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
	public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged }

	public interface ISavedGameMetadata
	{
		bool IsOpen { get; }
		string Filename { get; }
		string Description { get; }
		TimeSpan TotalTimePlayed { get; }
		DateTime LastModifiedTimestamp { get; }
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
	}

	public struct SavedGameMetadataUpdate
	{
		internal string sDescription;

		public class Builder
		{
			string sDescription;

			public Builder WithUpdatedDescription(string description)
			{
				sDescription = description;
				return this;
			}

			public SavedGameMetadataUpdate Build()
			{
				return new SavedGameMetadataUpdate { sDescription = sDescription };
			}
		}
	}

	class SavedGameMetadata : ISavedGameMetadata
	{
		public bool IsOpen { get; }
		public string Filename { get; }
		public string Description { get; }
		/// <summary>
		/// Always zero in this stub, unlike Play Games, which reports the played time stored with
		/// the save.
		/// </summary>
		public TimeSpan TotalTimePlayed { get { return TimeSpan.Zero; } }
		public DateTime LastModifiedTimestamp { get; }
		internal string sPath;

		internal SavedGameMetadata(string filename, bool bOpen)
		{
			Filename = filename;
			IsOpen = bOpen;
			sPath = Path.Combine(Application.persistentDataPath, "SavedGames", filename);
			Description = File.Exists(sPath + ".desc") ? File.ReadAllText(sPath + ".desc") : "";
			LastModifiedTimestamp = File.Exists(sPath) ? File.GetLastWriteTime(sPath) : DateTime.Now;
		}
	}

	class SavedGameClient : ISavedGameClient
	{
		/// <summary>
		/// The data source and conflict strategy are ignored in this stub; Play Games reads from
		/// the cache or the network and settles conflicting saves by the strategy given.
		/// </summary>
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!Social.localUser.authenticated)
			{
				callback(SavedGameRequestStatus.AuthenticationError, null);
			}
			else if (filename == null || !Regex.IsMatch(filename, "^[a-zA-Z0-9._~-]{1,100}$"))
			{
				callback(SavedGameRequestStatus.BadInputError, null);
			}
			else
			{
				callback(SavedGameRequestStatus.Success, new SavedGameMetadata(filename, true));
			}
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			SavedGameMetadata meta = metadata as SavedGameMetadata;
			if (meta == null || !meta.IsOpen || updatedBinaryData == null)
			{
				callback(SavedGameRequestStatus.BadInputError, null);
				return;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(meta.sPath));
			File.WriteAllBytes(meta.sPath, updatedBinaryData);
			// Only the description from the update is kept in this stub; Play Games also stores
			// the played time and cover image that an update carries.
			if (updateForMetadata.sDescription != null)
			{
				File.WriteAllText(meta.sPath + ".desc", updateForMetadata.sDescription);
			}
			// committing closes the game
			callback(SavedGameRequestStatus.Success, new SavedGameMetadata(meta.Filename, false));
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			SavedGameMetadata meta = metadata as SavedGameMetadata;
			if (meta == null || !meta.IsOpen)
			{
				completedCallback(SavedGameRequestStatus.BadInputError, null);
				return;
			}
			completedCallback(SavedGameRequestStatus.Success, File.Exists(meta.sPath) ? File.ReadAllBytes(meta.sPath) : new byte[0]);
		}
	}
}
