/*
 * Declares saved-game conflict handling: the callback gets a resolver plus the original and
 * unmerged metadata and data. The resolver then either chooses one metadata or resolves with
 * chosen metadata, an update and new data, while the strategy enum selects an automatic rule or
 * manual handling.
 */
namespace GooglePlayGames.BasicApi.SavedGame {
    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData);

    public enum ConflictResolutionStrategy {
        UseLongestPlaytime = 0,
        UseOriginal = 1,
        UseUnmerged = 2,
        UseManual = 3,
        UseLastKnownGood = 4,
        UseMostRecentlySaved = 5
    }

    public interface IConflictResolver {
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);

        void ResolveConflict(ISavedGameMetadata chosenMetadata, SavedGameMetadataUpdate metadataUpdate, byte[] updatedData);
    }
}
