/*
 * Keeps the list of paired devices and this computer's own identity key, both stored on disk
 * through an ISecretProtector. DeviceStore holds the devices as an array snapshot that readers use
 * without locking; every change goes through Mutate, which edits a copy, saves it through
 * IDeviceStorage and only then publishes it and calls the change handler. Load or ReplaceInMemory
 * must run before any change, or the change throws. FileDeviceStorage and FileIdentityStorage
 * write through PrivateFiles, which limits Unix permissions to the owner and writes through
 * temporary files. IdentityStore reads the identity key or creates one, and if another creator
 * writes it first, it adopts that key.
 */
using System.Buffers.Binary;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Security.Cryptography;

namespace Evlebex.Protocol.Records;

public sealed partial record TrustedDevice
{
    public string Name { get; init; }
    public byte[] PublicKey { get; init; }
    public byte[] DeviceKey { get; init; }
    public DateTimeOffset PairedAt { get; init; }
    public DateTimeOffset? LastSeenAt { get; init; }
    public bool Enabled { get; init; }
    public string Platform { get; init; }
    public string AppVersion { get; init; }
    public DateTimeOffset? RemovedAt { get; init; }

    public TrustedDevice(
        string Name,
        byte[] PublicKey,
        byte[] DeviceKey,
        DateTimeOffset PairedAt,
        DateTimeOffset? LastSeenAt = null,
        bool Enabled = true,
        string Platform = null,
        string AppVersion = null,
        DateTimeOffset? RemovedAt = null)
    {
        this.Name = Name;
        this.PublicKey = PublicKey;
        this.DeviceKey = DeviceKey;
        this.PairedAt = PairedAt;
        this.LastSeenAt = LastSeenAt;
        this.Enabled = Enabled;
        this.Platform = Platform;
        this.AppVersion = AppVersion;
        this.RemovedAt = RemovedAt;
    }

    /// <summary>
    /// Recomputed from the public key on every access and never stored, so two records with the
    /// same key content always share an Id.
    /// </summary>
    public string Id => ProtocolInfo.Fingerprint(PublicKey);

    /// <summary>A removed device stays as a tombstone until it expires; it can no longer connect.</summary>
    public bool IsRemoved => RemovedAt is not null;

    /// <summary>
    /// Only removed devices can expire, and the bound is inclusive: a tombstone whose age equals
    /// TombstoneLifetime is already expired.
    /// </summary>
    public bool IsExpiredTombstone(DateTimeOffset now) =>
        RemovedAt is { } removed && (now - removed) >= ProtocolInfo.TombstoneLifetime;

    public bool HasPublicKey(ReadOnlySpan<byte> key) => PublicKey.AsSpan().SequenceEqual(key);

    /// <summary>
    /// Compares the key arrays by content rather than by reference. Mutate relies on this to spot a
    /// change that left every record equal, so it can skip saving.
    /// </summary>
    public bool Equals(TrustedDevice? other) =>
        other is not null &&
        string.Equals(Name, other.Name, StringComparison.Ordinal) &&
        PublicKey.AsSpan().SequenceEqual(other.PublicKey) &&
        DeviceKey.AsSpan().SequenceEqual(other.DeviceKey) &&
        PairedAt == other.PairedAt &&
        LastSeenAt == other.LastSeenAt &&
        Enabled == other.Enabled &&
        string.Equals(Platform, other.Platform, StringComparison.Ordinal) &&
        string.Equals(AppVersion, other.AppVersion, StringComparison.Ordinal) &&
        RemovedAt == other.RemovedAt;

    /// <summary>
    /// Uses only a subset of the compared values plus the first key byte, so records that are equal
    /// under Equals always get equal hashes. An empty key contributes 0.
    /// </summary>
    public override int GetHashCode() =>
        HashCode.Combine(Name, PairedAt, Enabled, RemovedAt, PublicKey.Length == 0 ? 0 : PublicKey[0]);

    /// <summary>
    /// Sets what the record's ToString prints: Id, name and flags only, with neither key array
    /// written out.
    /// </summary>
    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append(CultureInfo.InvariantCulture, $"Id = {Id}, Name = {Name}, Enabled = {Enabled}, Removed = {IsRemoved}");
        return true;
    }
}

public sealed class DeviceStore
{
    private readonly IDeviceStorage _storage;
    private readonly TimeProvider _time;
    private readonly object _writer = new();
    /// <summary>
    /// Each published array is never edited afterwards, because Mutate clones before changing.
    /// Readers can therefore iterate a snapshot without the lock while a writer replaces the
    /// reference.
    /// </summary>
    private volatile TrustedDevice[] _devices = Array.Empty<TrustedDevice>();
    /// <summary>
    /// Stays false until a successful Load or ReplaceInMemory. While false, Mutate refuses every
    /// change.
    /// </summary>
    private volatile bool _loaded;
    private volatile Action<IReadOnlyList<TrustedDevice>> _changeHandler;

    public DeviceStore(IDeviceStorage storage, TimeProvider timeProvider = null)
    {
        ArgumentNullException.ThrowIfNull(storage);
        _storage = storage;
        _time = timeProvider ?? TimeProvider.System;
    }

    /// <summary>
    /// Returns the current snapshot itself, including tombstones.
    /// </summary>
    public IReadOnlyList<TrustedDevice> All => _devices;

    /// <summary>
    /// Builds a new list on each call, leaving out removed devices.
    /// </summary>
    public IReadOnlyList<TrustedDevice> Active => _devices.Where(device => !device.IsRemoved).ToList();

    public bool HasActiveDevices => _devices.Any(device => !device.IsRemoved);

    /// <summary>
    /// Only one handler is kept: a new call replaces the previous one, and null turns notification
    /// off.
    /// </summary>
    public void SetChangeHandler(Action<IReadOnlyList<TrustedDevice>> handler) => _changeHandler = handler;

    /// <summary>
    /// Serialized with writers so a load cannot interleave with a Mutate. The handler is called
    /// after the lock is released.
    /// </summary>
    public void Load()
    {
        IReadOnlyList<TrustedDevice> list;
        lock (_writer)
        {
            try
            {
                list = _storage.Load();
            }
            catch
            {
                // A failed read marks the store unloaded even if an earlier load succeeded. Later
                // changes then throw instead of saving a list that would overwrite data that could
                // not be read. The previous snapshot stays readable.
                _loaded = false;
                throw;
            }

            _devices = list.ToArray();
            _loaded = true;
        }

        Notify(list);
    }

    /// <summary>
    /// Sets the list without saving it, but marks the store as loaded. The next successful change
    /// therefore writes this whole list to storage.
    /// </summary>
    public void ReplaceInMemory(IEnumerable<TrustedDevice> devices)
    {
        ArgumentNullException.ThrowIfNull(devices);
        var replacement = devices.ToArray();
        lock (_writer)
        {
            _devices = replacement;
            _loaded = true;
        }

        Notify(replacement);
    }

    /// <summary>
    /// A linear scan by key content that includes tombstones. Returns the first match, or null when
    /// nothing matches.
    /// </summary>
    public TrustedDevice Device(ReadOnlySpan<byte> publicKey)
    {
        foreach (var device in _devices)
        {
            if (device.HasPublicKey(publicKey))
            {
                return device;
            }
        }

        return null;
    }

    /// <summary>
    /// Ordinal match on the fingerprint, recomputed for each device. Removed devices are included.
    /// </summary>
    public TrustedDevice DeviceWithId(string id) => _devices.FirstOrDefault(device => device.Id == id);

    public void Upsert(TrustedDevice device)
    {
        ArgumentNullException.ThrowIfNull(device);
        Mutate(list =>
        {
            // Matches by key content, so a record for an existing key replaces that entry in
            // place, including a tombstone. A record equal to the stored one makes no change, so
            // nothing is saved or notified.
            var existing = Array.FindIndex(list, current => current.HasPublicKey(device.PublicKey));
            if (existing >= 0)
            {
                list[existing] = device;
                return list;
            }

            return [.. list, device];
        });
    }

    /// <summary>
    /// Also reaches tombstones. An unknown id leaves the list unchanged, so nothing is saved.
    /// </summary>
    public void SetEnabled(bool enabled, string deviceId) => Mutate(list => Replace(list, deviceId, static (device, state) => device with { Enabled = state }, enabled, includeRemoved: true));

    /// <summary>
    /// Returns the new tombstone, or null when the id is unknown or already removed; in that case
    /// nothing is saved. The time comes from the argument or from the provider's UTC clock.
    /// </summary>
    public TrustedDevice MarkRemoved(string deviceId, DateTimeOffset? at = null)
    {
        TrustedDevice tombstone = null;
        var date = at ?? _time.GetUtcNow();
        Mutate(list =>
        {
            var index = Array.FindIndex(list, device => device.Id == deviceId);
            if (index < 0 || list[index].IsRemoved)
            {
                return list;
            }

            tombstone = list[index] with { RemovedAt = date };
            list[index] = tombstone;
            return list;
        });
        return tombstone;
    }

    /// <summary>
    /// Skips tombstones. Returns false only when a RecordStorageException occurs, which includes
    /// the store not being loaded; other exceptions propagate. Returns true even when no device has
    /// the id.
    /// </summary>
    public bool Touch(string deviceId, DateTimeOffset? at = null)
    {
        var date = at ?? _time.GetUtcNow();
        try
        {
            Mutate(list => Replace(list, deviceId, static (device, when) => device with { LastSeenAt = when }, date, includeRemoved: false));
            return true;
        }
        catch (RecordStorageException)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the Ids of the tombstones dropped. When none have expired, the filtered array equals
    /// the current one and nothing is saved. If saving throws, the exception propagates and no list
    /// is returned.
    /// </summary>
    public IReadOnlyList<string> PruneTombstones(DateTimeOffset? now = null)
    {
        var instant = now ?? _time.GetUtcNow();
        var pruned = new List<string>();
        Mutate(list =>
        {
            pruned.Clear();
            pruned.AddRange(list.Where(device => device.IsExpiredTombstone(instant)).Select(device => device.Id));
            return list.Where(device => !device.IsExpiredTombstone(instant)).ToArray();
        });
        return pruned;
    }

    /// <summary>
    /// Trims both names and compares them case-insensitively, so " Phone " collides with "phone". A
    /// blank name is never reported as taken. Tombstones and the device holding excludingKey are
    /// ignored, which lets a device keep its own name.
    /// </summary>
    public bool IsNameTaken(string name, ReadOnlySpan<byte> excludingKey)
    {
        ArgumentNullException.ThrowIfNull(name);
        var trimmed = name.Trim();
        if (trimmed.Length == 0)
        {
            return false;
        }

        foreach (var device in _devices)
        {
            if (!device.IsRemoved && !device.HasPublicKey(excludingKey) &&
                string.Equals(device.Name.Trim(), trimmed, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Edits the first matching entry of the array it was given, which in Mutate is already a
    /// clone, and returns that same array. No match returns it untouched.
    /// </summary>
    private static TrustedDevice[] Replace<TState>(
        TrustedDevice[] list,
        string deviceId,
        Func<TrustedDevice, TState, TrustedDevice> change,
        TState state,
        bool includeRemoved)
    {
        var index = Array.FindIndex(list, device => device.Id == deviceId && (includeRemoved || !device.IsRemoved));
        if (index >= 0)
        {
            list[index] = change(list[index], state);
        }

        return list;
    }

    /// <summary>
    /// The only path by which changes reach storage. The lock serializes writers, so each change
    /// starts from the latest published snapshot.
    /// </summary>
    private void Mutate(Func<TrustedDevice[], TrustedDevice[]> change)
    {
        TrustedDevice[] replacement;
        lock (_writer)
        {
            if (!_loaded)
            {
                throw new RecordStorageException("The paired devices were not read, so they are not changed.");
            }

            var current = _devices;
            // The clone lets change functions assign into the array without touching the snapshot
            // readers may be iterating.
            replacement = change((TrustedDevice[])current.Clone());
            // Compares the arrays element by element using TrustedDevice.Equals, so a change that
            // leaves every record equal skips both the save and the notification.
            if (replacement.AsSpan().SequenceEqual(current))
            {
                return;
            }

            // Saves before publishing. If Save throws, _devices keeps the old snapshot, so memory
            // never runs ahead of disk.
            _storage.Save(replacement);
            _devices = replacement;
        }

        Notify(replacement);
    }

    private void Notify(IReadOnlyList<TrustedDevice> list)
    {
        _changeHandler?.Invoke(list);
    }
}

public sealed class FileDeviceStorage : IDeviceStorage
{
    /// <summary>
    /// Web defaults give camelCase property names and case-insensitive reading. Null properties are
    /// left out when writing.
    /// </summary>
    private static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web)
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
    };

    private readonly string _path;
    private readonly ISecretProtector _protector;

    public FileDeviceStorage(string path, ISecretProtector protector)
    {
        ArgumentException.ThrowIfNullOrEmpty(path);
        ArgumentNullException.ThrowIfNull(protector);
        _path = path;
        _protector = protector;
    }

    /// <summary>
    /// A missing file means no devices have been paired, not an error.
    /// </summary>
    public IReadOnlyList<TrustedDevice> Load()
    {
        byte[] protectedBytes;
        try
        {
            if (!File.Exists(_path))
            {
                return Array.Empty<TrustedDevice>();
            }

            protectedBytes = PrivateFiles.ReadAllBytes(_path);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            throw new RecordStorageException("The paired devices could not be read.", ex);
        }

        try
        {
            // Bytes are unprotected before parsing. Protector failures, bad JSON and incomplete
            // records (FormatException from ToDevice) are all reported as a damaged file.
            var dtos = JsonSerializer.Deserialize<List<DeviceRecord>>(_protector.Unprotect(protectedBytes), Options)
                       ?? throw new RecordStorageException("The paired devices file is empty.");
            return dtos.Select(static dto => dto.ToDevice()).ToList();
        }
        catch (Exception ex) when (ex is JsonException or CryptographicException or FormatException or ArgumentException)
        {
            throw new RecordStorageException("The paired devices file is damaged.", ex);
        }
    }

    public void Save(IReadOnlyList<TrustedDevice> devices)
    {
        ArgumentNullException.ThrowIfNull(devices);
        try
        {
            var plain = JsonSerializer.SerializeToUtf8Bytes(devices.Select(DeviceRecord.From).ToList(), Options);
            // GetFullPath makes a bare file name resolve to the current directory instead of an
            // empty directory name. For a root path the result is null and no directory is
            // created.
            var directory = Path.GetDirectoryName(Path.GetFullPath(_path));
            if (directory is not null)
            {
                PrivateFiles.CreateDirectory(directory);
            }

            PrivateFiles.WriteReplacing(_path, _protector.Protect(plain));
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or CryptographicException)
        {
            throw new RecordStorageException("The paired devices could not be saved.", ex);
        }
    }

    /// <summary>
    /// Nullable members let a missing JSON property be told apart from a default value. Byte arrays
    /// are written as base64 strings, as System.Text.Json does by default.
    /// </summary>
    private sealed class DeviceRecord
    {
        public string Name { get; set; }
        public byte[] PublicKey { get; set; }
        public byte[] DeviceKey { get; set; }
        public DateTimeOffset? PairedAt { get; set; }
        public DateTimeOffset? LastSeenAt { get; set; }
        public bool? Enabled { get; set; }
        public string Platform { get; set; }
        public string AppVersion { get; set; }
        public DateTimeOffset? RemovedAt { get; set; }

        public static DeviceRecord From(TrustedDevice device) => new()
        {
            Name = device.Name,
            PublicKey = device.PublicKey,
            DeviceKey = device.DeviceKey,
            PairedAt = device.PairedAt,
            LastSeenAt = device.LastSeenAt,
            Enabled = device.Enabled,
            Platform = device.Platform,
            AppVersion = device.AppVersion,
            RemovedAt = device.RemovedAt
        };

        public TrustedDevice ToDevice()
        {
            // Name, both keys at their expected lengths and PairedAt are required. A missing
            // Enabled defaults to true; the other members may be absent.
            if (Name is null || PublicKey is not { Length: ProtocolInfo.KeyLength } || DeviceKey is not { Length: 32 } || PairedAt is null)
            {
                throw new FormatException("A device record is incomplete.");
            }

            return new TrustedDevice(Name, PublicKey, DeviceKey, PairedAt.Value, LastSeenAt, Enabled ?? true, Platform, AppVersion, RemovedAt);
        }
    }
}

/// <summary>
/// Holds copies of a key pair whose lengths are checked on construction.
/// </summary>
public sealed class StaticIdentity
{
    private readonly byte[] _privateKey;
    private readonly byte[] _publicKey;

    public StaticIdentity(ReadOnlySpan<byte> privateKey, ReadOnlySpan<byte> publicKey)
    {
        if (privateKey.Length != ProtocolInfo.KeyLength || publicKey.Length != ProtocolInfo.KeyLength)
        {
            throw new ArgumentException("Identity keys are 32 bytes.");
        }

        // Copies the spans so that later changes to the caller's buffers do not alter the
        // identity.
        _privateKey = privateKey.ToArray();
        _publicKey = publicKey.ToArray();
    }

    public ReadOnlyMemory<byte> PrivateKey => _privateKey;

    public ReadOnlyMemory<byte> PublicKey => _publicKey;

    public string Fingerprint => ProtocolInfo.Fingerprint(_publicKey);

    public string ShortFingerprint => ProtocolInfo.ShortFingerprint(_publicKey);

    /// <summary>
    /// Draws KeyLength random bytes as the private key, and the deriver supplies the matching
    /// public key.
    /// </summary>
    public static StaticIdentity Generate(IPublicKeyDeriver deriver)
    {
        ArgumentNullException.ThrowIfNull(deriver);
        return Restore(RandomNumberGenerator.GetBytes(ProtocolInfo.KeyLength), deriver);
    }

    public static StaticIdentity Restore(ReadOnlySpan<byte> privateKey, IPublicKeyDeriver deriver)
    {
        ArgumentNullException.ThrowIfNull(deriver);
        if (privateKey.Length != ProtocolInfo.KeyLength)
        {
            throw new ArgumentException("A private key is 32 bytes.", nameof(privateKey));
        }

        return new StaticIdentity(privateKey, deriver.DerivePublicKey(privateKey));
    }

    /// <summary>
    /// Shows only the fingerprint, so the private key never appears in logs.
    /// </summary>
    public override string ToString() => "StaticIdentity (computer " + Fingerprint + ")";
}

public static class IdentityStore
{
    /// <summary>
    /// Reads an existing key, otherwise generates one and tries an exclusive create. When another
    /// creator wrote the file first, TryCreate returns false and that stored key is loaded instead,
    /// so every caller ends up with the same identity.
    /// </summary>
    public static StaticIdentity LoadOrCreate(IIdentityStorage storage, IPublicKeyDeriver deriver)
    {
        ArgumentNullException.ThrowIfNull(storage);
        ArgumentNullException.ThrowIfNull(deriver);

        var existing = storage.Load();
        if (existing is not null)
        {
            return Restore(existing, deriver);
        }

        var created = StaticIdentity.Generate(deriver);
        if (storage.TryCreate(created.PrivateKey.Span))
        {
            return created;
        }

        // Reached when the create lost but the file cannot be found on a second read.
        var winner = storage.Load() ?? throw new RecordStorageException("The identity key could not be created.");
        return Restore(winner, deriver);
    }

    /// <summary>
    /// Checks the length here so that a bad stored key surfaces as a RecordStorageException rather
    /// than as StaticIdentity's ArgumentException.
    /// </summary>
    private static StaticIdentity Restore(byte[] privateKey, IPublicKeyDeriver deriver)
    {
        if (privateKey.Length != ProtocolInfo.KeyLength)
        {
            throw new RecordStorageException("The stored identity key is not 32 bytes.");
        }

        return StaticIdentity.Restore(privateKey, deriver);
    }
}

public sealed class FileIdentityStorage : IIdentityStorage
{
    private readonly string _path;
    private readonly ISecretProtector _protector;

    public FileIdentityStorage(string path, ISecretProtector protector)
    {
        ArgumentException.ThrowIfNullOrEmpty(path);
        ArgumentNullException.ThrowIfNull(protector);
        _path = path;
        _protector = protector;
    }

    /// <summary>
    /// Returns null when no key file exists. Read and unprotect failures are wrapped.
    /// </summary>
    public byte[] Load()
    {
        try
        {
            return File.Exists(_path) ? _protector.Unprotect(PrivateFiles.ReadAllBytes(_path)) : null;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or CryptographicException)
        {
            throw new RecordStorageException("The identity key could not be read.", ex);
        }
    }

    public bool TryCreate(ReadOnlySpan<byte> privateKey)
    {
        // A GUID in the temporary name keeps concurrent creators from colliding on the same
        // temporary file.
        var temporary = $"{_path}.{Guid.NewGuid():N}.tmp";
        try
        {
            var directory = Path.GetDirectoryName(Path.GetFullPath(_path));
            if (directory is not null)
            {
                PrivateFiles.CreateDirectory(directory);
            }

            using (var stream = PrivateFiles.OpenWrite(temporary, FileMode.CreateNew))
            {
                stream.Write(_protector.Protect(privateKey));
                stream.Flush(flushToDisk: true);
            }

            // Move without overwrite throws IOException if the target already exists. The first
            // filter turns that case into false, meaning someone else created the key.
            File.Move(temporary, _path);
            return true;
        }
        catch (IOException) when (File.Exists(_path))
        {
            return false;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or CryptographicException)
        {
            throw new RecordStorageException("The identity key could not be saved.", ex);
        }
        finally
        {
            try
            {
                // After a successful move the temporary file is gone, and File.Delete does nothing
                // for a missing file. The delete matters only when writing or moving failed.
                File.Delete(temporary);
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
            }
        }
    }
}

/// <summary>
/// Keeps the stored files and their directory readable and writable only by the owner on Unix. On
/// Windows the default access rules apply.
/// </summary>
internal static class PrivateFiles
{
    private const UnixFileMode FileMode600 = UnixFileMode.UserRead | UnixFileMode.UserWrite;
    private const UnixFileMode DirectoryMode700 = UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute;

    public static void CreateDirectory(string path)
    {
        if (OperatingSystem.IsWindows())
        {
            Directory.CreateDirectory(path);
        }
        else
        {
            Directory.CreateDirectory(path, DirectoryMode700);
            // The create mode affects only directories that are newly created, so the mode is set
            // again to cover a directory that already existed.
            File.SetUnixFileMode(path, DirectoryMode700);
        }
    }

    /// <summary>
    /// WriteThrough and a buffer size of 1 send writes straight to the OS without FileStream
    /// buffering.
    /// </summary>
    public static FileStream OpenWrite(string path, FileMode mode)
    {
        var options = new FileStreamOptions
        {
            Mode = mode,
            Access = FileAccess.Write,
            Share = FileShare.Delete | FileShare.ReadWrite,
            Options = FileOptions.WriteThrough,
            BufferSize = 1
        };
        if (!OperatingSystem.IsWindows())
        {
            options.UnixCreateMode = FileMode600;
        }

        var stream = new FileStream(path, options);
        if (!OperatingSystem.IsWindows())
        {
            // FileMode.Create on an existing file keeps its old permissions, so they are reset to
            // owner-only here.
            File.SetUnixFileMode(path, FileMode600);
        }

        return stream;
    }

    /// <summary>
    /// Checks the length before the int cast so an oversized file fails with IOException.
    /// ReadExactly throws EndOfStreamException, which is an IOException, if the file shrinks while
    /// being read.
    /// </summary>
    public static byte[] ReadAllBytes(string path)
    {
        using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Delete | FileShare.ReadWrite, 1);
        var length = stream.Length;
        if (length > Array.MaxLength)
        {
            throw new IOException(Path.GetFileName(path) + " is too large to read.");
        }

        var buffer = new byte[(int)length];
        stream.ReadExactly(buffer);
        return buffer;
    }

    /// <summary>
    /// Writes and flushes a sibling temporary file, then renames it over the target, so the target
    /// is replaced by a rename rather than rewritten in place.
    /// </summary>
    public static void WriteReplacing(string path, ReadOnlySpan<byte> data)
    {
        var temporary = path + ".tmp";
        using (var stream = OpenWrite(temporary, FileMode.Create))
        {
            stream.Write(data);
            stream.Flush(flushToDisk: true);
        }

        File.Move(temporary, path, overwrite: true);
    }
}

public static class SecretProtector
{
    /// <summary>
    /// Returns copies of the input unchanged, so data is stored without any transformation.
    /// </summary>
    public static ISecretProtector None { get; } = new PassThrough();

    private sealed class PassThrough : ISecretProtector
    {
        public byte[] Protect(ReadOnlySpan<byte> plaintext) => plaintext.ToArray();

        public byte[] Unprotect(ReadOnlySpan<byte> protectedData) => protectedData.ToArray();
    }
}
