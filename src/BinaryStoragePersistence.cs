/*
 * Keeps a table of byte arrays keyed by long, plus one store-wide version number, and saves it as
 * a single binary file chosen by environment and optional branch id. SetEnvironmentAndBranch must
 * run first: it builds the file path and loads that file into memory. If the file is missing,
 * empty or cannot be parsed, an empty table with version 0 is used instead. The save and remove
 * calls change only the in-memory table, and Store writes the whole table back to the file. Key
 * lookups ignore the version arguments they are given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.Extensions.Logging;
using Sellerix.ByteParser.Bytes;
using Sellerix.ByteParser.DataTypes;
using Sellerix.Storage.Filesystem;
using Sellerix.Storage.Interfaces;
using Sellerix.Storage.Interfaces.Items;
using System.IO;
using System.Text;

namespace Sellerix.Storage.Client {
    public class BinaryStoragePersistence : IStoragePersistence {
        private const string StorageExt = "bytes";
        private const string StorageFolder = "Storage";
        private const string VersionFileSuffix = "_version";
        private const string ResourcesDirectory = "Assets/Resources";

        private string _environment;
        private int? _branchId;
        private string _persistentPath;
        private BinaryStorageDTO _binaryStorageDTO;
        private readonly ILogger<BinaryStoragePersistence> _logger;

        public BinaryStoragePersistence(ILogger<BinaryStoragePersistence> logger) {
            _logger = logger;
        }

        public void SetEnvironmentAndBranch(string environment, int? branchId) {
            // Calling again with the same pair keeps the current in-memory table. A new pair
            // reloads from its file, which drops any changes not yet written by Store.
            if (environment == _environment && branchId == _branchId) {
                return;
            }
            _environment   = environment;
            _branchId      = branchId;
            LoadLocalStorage(environment, branchId);
        }

        private void LoadLocalStorage(string environment, int? branchId) {
            // For example, "prod" with branch 7 gives "prod_7". With no branch, a null environment
            // gives "", so the file name becomes ".bytes".
            var fileName  = branchId.HasValue ? $"{environment}_{branchId.Value}" : environment ?? "";
            var localFile = $"{fileName}.{StorageExt}";
            // The path is relative, so it resolves against the process's current working
            // directory.
            _persistentPath = Path.Combine(StorageFolder, localFile);
            LoadLocal();
        }

        public void Store() {
            var bytes = _binaryStorageDTO.ToBytes();
            if (!string.IsNullOrEmpty(_persistentPath)) {
                SaveToFile(_persistentPath, bytes);
            }
        }

        private static void SaveToFile(string path, byte[] bytes) {
            if (string.IsNullOrEmpty(path)) {
                return;
            }
            // The folder is created on demand, so the first save for a new environment does not
            // fail on a missing Storage folder.
            var dir = Path.GetDirectoryName(path);
            if (!Directory.Exists(dir)) {
                Directory.CreateDirectory(dir);
            }
            System.IO.File.Delete(path);
            System.IO.File.WriteAllBytes(path, bytes);
        }

        public void Clear() {
        }

        public int GetVersion() {
            return _binaryStorageDTO.Version;
        }
        public int GetVersion(IStorageKey key, int version) {
            return 1;
        }

        public IDictionary<IStorageKey, int> GetVersions(ISet<IStorageKey> keys, int version) {
            // Each key gets one entry. The per-key value comes from GetVersion(key, version).
            var result = new Dictionary<IStorageKey, int>(keys.Count);
            foreach (var storageKey in keys) {
                result.Add(storageKey, GetVersion(storageKey, version));
            }
            return result;
        }

        public byte[] LoadKey(IStorageKey key, int version) {
            // Returns null when nothing is loaded or the key is absent. The array returned is the
            // one held in the table, so changing it changes the stored data.
            if (_binaryStorageDTO == null || !_binaryStorageDTO.KeyValues.ContainsKey(key.Key)) {
                return null;
            }
            return _binaryStorageDTO.KeyValues[key.Key];
        }
         
        /// <summary>
        /// Missing keys stay in the result with a null value rather than being left out.
        /// </summary>
        public Dictionary<IStorageKey, byte[]> LoadKeys(IDictionary<IStorageKey, int> keyVersions) {
            var result = new Dictionary<IStorageKey, byte[]>(keyVersions.Count);
            foreach (var keyVersion in keyVersions) {
                result.Add(keyVersion.Key, LoadKey(keyVersion.Key, keyVersion.Value));
            }
            return result;
        }

        public void Remove(long key) {
            if (_binaryStorageDTO.KeyValues.ContainsKey(key)) {
                _binaryStorageDTO.KeyValues.Remove(key);
            }
        }

        public void SaveKey(IStorageKey key, int version, byte[] data) {
            // Adds the key or overwrites it. The change stays in memory until Store runs.
            _binaryStorageDTO.KeyValues[key.Key] = data;
        }

        public void SaveKeys(IDictionary<long, byte[]> keyValues, int version) {
            // The store-wide version is set even when keyValues is empty.
            _binaryStorageDTO.Version = version;
            foreach (var keyValue in keyValues) {
                _binaryStorageDTO.KeyValues[keyValue.Key] = keyValue.Value;
            }
        }

        
        /// <summary>
        /// Returns true only when the file exists, is non-empty, and its MD5 hex text exactly
        /// matches hash. The match is case-sensitive, and Md5Sum produces lowercase. On every other
        /// path, bytes is left null.
        /// </summary>
        private static bool TryLoadFromFile(string path, string hash, out byte[] bytes) {
            if (System.IO.File.Exists(path)) {
                bytes = System.IO.File.ReadAllBytes(path);
                if (bytes.Length != 0 && !string.IsNullOrEmpty(hash) && Md5Sum(bytes).Equals(hash)) {
                    return true;
                }
            }
            bytes = default;
            return false;
        }

        private void LoadLocal() {
            byte[] LoadBytes(string filePath) {
                if (!System.IO.File.Exists(filePath)) {
                    return null;
                }
                return System.IO.File.ReadAllBytes(filePath);
            }

            var bytes = LoadBytes(_persistentPath);
            // A missing file yields null, which selects the empty default table.
            _binaryStorageDTO  = bytes == default ? DefaultBinaryStorageDTO : ByteBinaryStorageDto(bytes);
         }

        private BinaryStorageDTO ByteBinaryStorageDto(byte[] bytes) {
            if (bytes == null || bytes.Length == 0) {
                return DefaultBinaryStorageDTO;
            }
            try {
                return bytes.ToDataType<BinaryStorageDTO>();
            }
            catch (Exception ex) {
                // A corrupt file is logged and replaced in memory by an empty table. The next
                // Store then overwrites the file with that table.
                _logger.LogWarning($"Excption on storage deserialization. Using default. {ex}");
                return DefaultBinaryStorageDTO;
            }
        }

        private static string Md5Sum(byte[] bytes) {
            var md = new MD5CryptoServiceProvider();
            var hash = md.ComputeHash(bytes);
            var sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++) {
                // Each byte becomes two lowercase hex digits, for example 10 becomes "a" and then
                // "0a". The 16-byte MD5 gives 32 characters, so the final padding leaves the text
                // unchanged.
                sb.Append(Convert.ToString(hash[i], 16).PadLeft(2, '0'));
            }
            return sb.ToString().PadLeft(32, '0');
        }

        /// <summary>
        /// Each read builds a new instance, so separate loads never share one dictionary.
        /// </summary>
        private static BinaryStorageDTO DefaultBinaryStorageDTO {
            get {
                return new BinaryStorageDTO {
                    Version = 0,
                    KeyValues = new Dictionary<long, byte[]>()
                };
            }
        }
    }
}
