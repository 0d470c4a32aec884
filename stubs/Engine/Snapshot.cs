// Stand-in for the shared studio engine's schema snapshots (outside code): the contract of the
// reader that tells which database a snapshot file was taken from.
namespace Devart.SytaTor.Snapshot
{
    /// <summary>What a snapshot file says about itself.</summary>
    public interface ISnapshotInfo
    {
        string DatabaseName { get; }
    }

    public interface ISnapshotInfoReader
    {
        /// <summary>Null when the file is no snapshot the reader can parse.</summary>
        ISnapshotInfo ReadSnapshotInfo(string path);
    }
}
