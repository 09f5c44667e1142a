namespace GooglePlayGames.BasicApi.SavedGame
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Handed to the conflict callback. Choosing one metadata decides which of the two versions is
    /// kept.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Pass either the original or the unmerged metadata given to the callback.
        /// </summary>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

    /// <summary>
    /// Raised when the local and server copies of a save disagree. The two data arrays are only
    /// filled when prefetching on conflict was asked for. The callback must choose through the
    /// resolver before the open can finish.
    /// </summary>
    public delegate void ConflictCallback(
        IConflictResolver resolver,
        ISavedGameMetadata original,
        byte[] originalData,
        ISavedGameMetadata unmerged,
        byte[] unmergedData);

    /// <summary>
    /// Defines the possible conflict resolution strategies for use with the saved games API.
    /// </summary>
    /// <remarks>
    /// A strategy is chosen for the player in the case that a conflict is detected that prevents
    /// the resulting saved game from being opened and used. The final strategy is application
    /// specific.
    /// </remarks>
    public enum ConflictResolutionStrategy
    {
        /// <summary>Use the data from the longest play time.</summary>
        UseLongestPlaytime,
        /// <summary>Use the local ("original") instance of the saved game.</summary>
        UseOriginal,
        /// <summary>Use the remote ("unmerged") instance of the saved game.</summary>
        UseUnmerged,
    }

    /// <summary>
    /// Client for the saved games API.
    /// </summary>
    public interface ISavedGameClient
    {
        /// <summary>
        /// Settles any conflict with the given strategy without asking the player, then calls back
        /// once with the opened save or an error status. The metadata it returns is what
        /// ReadBinaryData and CommitUpdate expect.
        /// </summary>
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
                                   ConflictResolutionStrategy resolutionStrategy,
                                   Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>Opens the saved game using the snapshot name.</summary>
        /// <param name="filename">The filename to open the save game by.</param>
        /// <param name="source">The possible sources (cache/network/etc) to resolve the filenam.
        /// </param>
        /// <param name="prefetchDataOnConflict">If set to <c>true</c> prefetch data on conflict.
        /// </param>
        /// <param name="conflictCallback">Callback in the case of a conflict. If
        /// <paramref name="prefetchDataOnConflict"/> is true then the data for the conflicting
        /// versions of the saved game will be prefetched.</param>
        /// <param name="completedCallback">Callback once the saved game has been opened.
        /// </param>
        void OpenWithManualConflictResolution(
            string filename,
            DataSource source,
            bool prefetchDataOnConflict,
            ConflictCallback conflictCallback,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        /// <summary>Reads the binary data for the saved game.</summary>
        /// <param name="metadata">Metadata resolved by OpenXXXX.</param>
        void ReadBinaryData(
            ISavedGameMetadata metadata,
            Action<SavedGameRequestStatus, byte[]> completedCallback);

        /// <summary>
        /// Shows the native Saved Game UI to select a save. This typically allows the user to
        /// choose a save that has already been created, or to create a new save.
        /// </summary>
        /// <param name="uiTitle">UI title.</param>
        /// <param name="maxDisplayedSavedGames">If the implementation supports it, the maximum
        /// number of saves that will be displayed. If there is not enough room to display
        /// all saved games and still allow the user to create new ones, it will show a
        /// see-all option. Top saved games are determined by last modified timestamp.</param>
        /// <param name="showCreateSaveUI">Whether to allow creating a new save.</param>
        /// <param name="showDeleteSaveUI">Whether to allow deletion of a save.</param>
        /// <param name="callback">The callback to invoke when the save is selected.</param>
        void ShowSelectSavedGameUI(
            string uiTitle,
            uint maxDisplayedSavedGames,
            bool showCreateSaveUI,
            bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);

        /// <summary>Commits the specified metadataUpdate and updatedBinaryData.</summary>
        /// <param name="metadata">The metadata of the saved game being updated</param>
        /// <param name="updateForMetadata">The updated metadata to commit for
        /// <paramref name="metadata"/>.</param>
        /// <param name="updatedBinaryData">The updated binary data of the saved game</param>
        void CommitUpdate(
            ISavedGameMetadata metadata,
            SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Fetches a list of all saved games for the current player.
        /// </summary>
        void FetchAllSavedGames(
            DataSource source,
            Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);

        /// <summary>
        /// Deletes the cached copy of the save based on the metadata.
        /// </summary>
        /// <param name="metadata">Metadata for the save.</param>
        void Delete(ISavedGameMetadata metadata);
    }
}
