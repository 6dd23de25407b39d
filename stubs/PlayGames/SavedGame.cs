// Stand-in for the Play Games plugin's saved games (GooglePlayGames.BasicApi.SavedGame): a game
// server's store kept as files, a plain stand-in.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
	/// <summary>
	/// Has only ReadCacheOrNetwork, while the plugin also has ReadNetworkOnly, and
	/// OpenWithManualConflictResolution here ignores the source argument either way.
	/// </summary>
	public enum DataSource { ReadCacheOrNetwork }

	/// <summary>
	/// The plugin also has TimeoutError and InternalError, which this stub never reports.
	/// </summary>
	public enum SavedGameRequestStatus { Success = 1, AuthenticationError = -3, BadInputError = -4 }

	public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData);

	public interface IConflictResolver
	{
		void ChooseMetadata(ISavedGameMetadata chosenMetadata);
	}

	public interface ISavedGameMetadata
	{
		string Filename { get; }
		bool IsOpen { get; }
		TimeSpan TotalTimePlayed { get; }
	}

	public struct SavedGameMetadataUpdate
	{
		internal TimeSpan? m_playedTime;

		public struct Builder
		{
			private TimeSpan? m_playedTime;

			/// <summary>
			/// The plugin's builder can also set a description and a cover image, but only the
			/// played time is kept here.
			/// </summary>
			public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
			{
				m_playedTime = newPlayedTime;
				return this;
			}

			public SavedGameMetadataUpdate Build()
			{
				return new SavedGameMetadataUpdate { m_playedTime = m_playedTime };
			}
		}
	}

	/// <summary>
	/// Has far fewer members than the plugin's client, which can also open with automatic conflict
	/// resolution, delete, list saves and show a selection UI.
	/// </summary>
	public interface ISavedGameClient
	{
		void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict, ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}

	// Each slot is a file under EngineHost.DataFolder/playgames holding a version, the played time
	// and the data. A commit made from a copy opened before another commit to the same slot is kept
	// beside it as the unmerged copy, and the next open reports the conflict.
	internal class SavedGameClient : ISavedGameClient
	{
		private readonly Func<bool> m_signedIn;

		internal SavedGameClient(Func<bool> signedIn)
		{
			m_signedIn = signedIn;
		}

		private class Metadata : ISavedGameMetadata
		{
			public string m_name;
			public int m_version;
			public byte[] m_data = new byte[0];
			public string Filename { get { return m_name; } }
			public bool IsOpen { get; set; }
			public TimeSpan TotalTimePlayed { get; set; }
		}

		private class Resolver : IConflictResolver
		{
			public ISavedGameMetadata m_chosen;

			public void ChooseMetadata(ISavedGameMetadata chosenMetadata) { m_chosen = chosenMetadata; }
		}

		private static string pathOf(string name, bool unmerged)
		{
			return Path.Combine(EngineHost.DataFolder, "playgames", name + (unmerged ? ".unmerged" : ".save"));
		}

		private static Metadata read(string name, bool unmerged)
		{
			string path = pathOf(name, unmerged);
			if (!File.Exists(path)) {
				return unmerged ? null : new Metadata { m_name = name };
			}
			using (BinaryReader reader = new BinaryReader(File.OpenRead(path))) {
				Metadata slot = new Metadata { m_name = name, m_version = reader.ReadInt32() };
				slot.TotalTimePlayed = TimeSpan.FromTicks(reader.ReadInt64());
				slot.m_data = reader.ReadBytes(reader.ReadInt32());
				return slot;
			}
		}

		private static void write(Metadata slot, bool unmerged)
		{
			string path = pathOf(slot.m_name, unmerged);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (BinaryWriter writer = new BinaryWriter(File.Create(path))) {
				writer.Write(slot.m_version);
				writer.Write(slot.TotalTimePlayed.Ticks);
				writer.Write(slot.m_data.Length);
				writer.Write(slot.m_data);
			}
		}

		internal static byte[] readSlot(string name)
		{
			byte[] data = read(name, false).m_data;
			return data.Length > 0 ? data : null;
		}

		public void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict, ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
		{
			PlayGamesPlatform.later(() => {
				if (!m_signedIn()) {
					completedCallback(SavedGameRequestStatus.AuthenticationError, null);
					return;
				}
				Metadata original = read(filename, false);
				Metadata unmerged = read(filename, true);
				if (unmerged != null) {
					Resolver resolver = new Resolver();
					conflictCallback(resolver, original, prefetchDataOnConflict ? original.m_data : null, unmerged, prefetchDataOnConflict ? unmerged.m_data : null);
					if (resolver.m_chosen == null) {
						return; // the open waits for a choice
					}
					Metadata kept = (Metadata)resolver.m_chosen;
					kept.m_version = original.m_version + 1;
					write(kept, false);
					File.Delete(pathOf(filename, true));
					original = kept;
				}
				original.IsOpen = true;
				completedCallback(SavedGameRequestStatus.Success, original);
			});
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			Metadata slot = metadata as Metadata;
			PlayGamesPlatform.later(() => {
				if (slot == null || !slot.IsOpen) {
					completedCallback(SavedGameRequestStatus.BadInputError, null);
				}
				else if (!m_signedIn()) {
					completedCallback(SavedGameRequestStatus.AuthenticationError, null);
				}
				else {
					completedCallback(SavedGameRequestStatus.Success, slot.m_data);
				}
			});
		}

		// Committing closes the opened copy; like the plugin, committing one that is not open throws.
		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			Metadata slot = metadata as Metadata;
			if (slot == null || !slot.IsOpen) {
				throw new InvalidOperationException("The saved game is not open.");
			}
			slot.IsOpen = false;
			PlayGamesPlatform.later(() => {
				if (!m_signedIn()) {
					callback(SavedGameRequestStatus.AuthenticationError, null);
					return;
				}
				Metadata saved = new Metadata {
					m_name = slot.m_name,
					m_version = slot.m_version + 1,
					m_data = updatedBinaryData ?? new byte[0],
					TotalTimePlayed = updateForMetadata.m_playedTime ?? slot.TotalTimePlayed
				};
				write(saved, read(slot.m_name, false).m_version != slot.m_version);
				callback(SavedGameRequestStatus.Success, saved);
			});
		}
	}
}
