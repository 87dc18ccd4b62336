/*
 * Tests single EItemState bits in a raw item-state value and combines several of them in
 * ShouldBeEnabled.
 */
using Steamworks;

public static class WorkshopItemState {
    internal static bool IsSubscribed(uint state) {
        return (state & (uint)EItemState.k_EItemStateSubscribed) != 0;
    }
    internal static bool IsLegacy(uint state) {
        return (state & (uint)EItemState.k_EItemStateLegacyItem) != 0;
    }
    internal static bool IsInstalled(uint state) {
        return (state & (uint)EItemState.k_EItemStateInstalled) != 0;
    }
    internal static bool IsNeedsUpdate(uint state) {
        return (state & (uint)EItemState.k_EItemStateNeedsUpdate) != 0;
    }
    internal static bool IsDownloading(uint state) {
        return (state & (uint)EItemState.k_EItemStateDownloading) != 0;
    }
    internal static bool IsDownloadPending(uint state) {
        return (state & (uint)EItemState.k_EItemStateDownloadPending) != 0;
    }

    /// <summary>
    /// Requires the subscribed and installed bits, with none of needs-update, downloading or
    /// download-pending set. Subscribed|Installed gives true; adding Downloading gives false. The
    /// legacy bit plays no part.
    /// </summary>
    internal static bool ShouldBeEnabled(uint state) {
        return IsSubscribed(state) &&
               IsInstalled(state) &&
               !IsNeedsUpdate(state) &&
               !IsDownloading(state) &&
               !IsDownloadPending(state);
    }
}
