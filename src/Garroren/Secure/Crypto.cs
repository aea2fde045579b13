/*
 * Stores typed settings in one file as a table of encrypted, base64-encoded strings. Subclasses
 * choose the file and the cipher inputs by overriding path, key1 and key2. Each Get or Set loads
 * the whole file into hashTable on first use. Each Set or Remove then rewrites the whole table and
 * closes the file. Keys get a type tag such as "+F" or "+S", so the same name stored as a float
 * and as a string are kept apart.
 */
using System.IO;
using System.Collections;
using UnityEngine;
using System.Security.Cryptography;
using System;
using System.Text;
namespace Garroren.Secure {

    public class Crypto {
        /// <summary>
        /// Null means "not loaded yet", and each accessor calls Load when it sees null. Keys are
        /// name plus type tag, and values are base64 text.
        /// </summary>
        protected Hashtable hashTable;
	
		/// <summary>
		/// Opened on demand by Save or Load and closed at the end of each, so no handle is held
		/// between calls.
		/// </summary>
		FileStream fileStream;
	
        /// <summary>
        /// 암호화 키 1 (16바이트)
        /// </summary>
        protected virtual string key1
        {
            // Converted with ASCII and used as the IV. The cipher's 128-bit block needs exactly 16
            // bytes here.
            get
            {
                return "1234567812345678";
            }
        }
        /// <summary>
        /// 암호화 키 2 (32바이트)
        /// </summary>
        protected virtual string key2
        {
            // Converted with ASCII and used as the cipher key, where 32 bytes give a 256-bit key.
            // Values written under other keys will not decrypt correctly.
            get
            {
                return "12345678123456781234567812345678";
            }
        }

        /// <summary>
        /// 파일 이름 반환
        /// </summary>
        protected virtual string path {
            // Passed unchanged to FileStream by both Load and Save; subclasses override it to pick
            // the file.
            get
            {
                return "/";
            }
        }

        /// <summary>
        /// 파일 저장
        /// </summary>
        public void Save() {
            // Saving before anything is loaded writes an empty table, a count of 0.
            if (hashTable == null) {
                hashTable = new Hashtable();
            }
			if (fileStream == null) {
				fileStream = new FileStream(path, FileMode.OpenOrCreate);
			}
			BinaryWriter writer = new BinaryWriter(fileStream);
			// The file layout is an Int32 entry count followed by length-prefixed key and value
			// strings, which Load reads back in the same order.
			writer.Write(hashTable.Count);
			foreach (DictionaryEntry entry in hashTable) {
				writer.Write(entry.Key.ToString());
				// A null value is written as an empty string, which every getter treats as absent
				// and answers with its default.
				writer.Write(entry.Value != null ? entry.Value.ToString() : string.Empty);
			}
			writer.Flush();
			// Closing after each write means the next Save or Load opens the file again.
			Close();
        }
		/// <summary>
		/// 파일 로드
		/// </summary>
		void Load() {
			if (fileStream == null) {
				fileStream = new FileStream(path, FileMode.OpenOrCreate);
			}
			// An empty or newly created file keeps any in-memory table, or starts an empty one.
			if (fileStream.Length > 0) {
				BinaryReader reader = new BinaryReader(fileStream);
				int count = reader.ReadInt32();
				// Loading replaces the whole table, discarding unsaved in-memory entries.
				hashTable = new Hashtable();
				for (int i = 0; i < count; i++) {
					string key = reader.ReadString();
					// If a key appears twice in the file, the indexer keeps the later value.
					hashTable[key] = reader.ReadString();
				}
			} else if (hashTable == null) {
				hashTable = new Hashtable();
			}
			Close();
		}
		/// <summary>
		/// 파일 스트림 닫기
		/// </summary>
		public void Close() {
			// Setting the field to null makes repeated Close calls do nothing.
			if (fileStream != null) {
				fileStream.Close();
				fileStream.Dispose();
				fileStream = null;
			}
		}
		/// <summary>
		/// Float 타입 저장하기
		/// </summary>
		/// <param name="name">이름</param>
		/// <param name="value">값</param>
		protected float SetFloat(string name, float value) {
			if (hashTable == null) {
                Load();
            }
			// The invariant culture writes 1.5 as "1.5" on every device, so GetFloat parses it
			// back regardless of locale.
			hashTable[name + "+F"] = ToBase64String(value.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
			// Every set rewrites the whole file, so n sets cost n full writes.
			Save();
			return value;
		}
		/// <summary>
		/// Float 타입 불러오기
		/// </summary>
		/// <param name="name">이름</param>
		/// <param name="defaultValue">기본값</param>
		protected float GetFloat(string name, float defaultValue = 0) {
			if (hashTable == null) {
				Load();
			}
			if (hashTable.ContainsKey(name + "+F")) {
				string value = hashTable[name + "+F"].ToString();
				if (!string.IsNullOrEmpty(value)) {
                    // Stored text that does not decrypt to a number makes float.Parse throw,
                    // rather than returning the default.
                    return float.Parse(FromBase64String(value), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                }
			}
			return defaultValue;
		}

		/// <summary>
		/// Int 타입 저장하기
		/// </summary>
		/// <param name="name">이름</param>
		/// <param name="value">값</param>
		protected int SetInt(string name, int value) {
			if (hashTable == null) {
				Load();
			}
			hashTable[name + "+N"] = ToBase64String(value.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
			Save();
			return value;
		}
		/// <summary>
		/// Int 타입 불러오기
		/// </summary>
		/// <param name="name">이름</param>
		/// <param name="defaultValue">기본값</param>
		protected int GetInt(string name, int defaultValue = 0) {
			if (hashTable == null) {
				Load();
			}
			if (hashTable.ContainsKey(name + "+N")) {
				string value = hashTable[name + "+N"].ToString();
				if (!string.IsNullOrEmpty(value)) {
					return int.Parse(FromBase64String(value), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				}
			}
			return defaultValue;
		}
		/// <summary>
		/// String 타입 저장하기
		/// </summary>
		/// <param name="name">이름</param>
		/// <param name="value">값</param>
		protected string SetString(string name, string value) {
			if (hashTable == null) {
				Load();
			}
			// A null value makes Encoding.Unicode.GetBytes throw, so null strings cannot be
			// stored.
			hashTable[name + "+S"] = ToBase64String(value);
			Save();
			return value;
		}
		/// <summary>
		/// String 타입 불러오기
		/// </summary>
		/// <param name="name">이름</param>
		/// <param name="defaultValue">기본값</param>
		protected string GetString(string name, string defaultValue = "") {
			if (hashTable == null) {
				Load();
			}
			if (hashTable.ContainsKey(name + "+S")) {
				string value = hashTable[name + "+S"].ToString();
				if (!string.IsNullOrEmpty(value)) {
					return FromBase64String(value);
				}
			}
			return defaultValue;
		}
		/// <summary>
		/// String 타입 지우기
		/// </summary>
		/// <param name="name">이름</param>
		protected void RemoveString(string name) {
            if (hashTable == null)
            {
                Load();
            }
            // The file is rewritten only when an entry was actually removed.
            if (hashTable.ContainsKey(name + "+S")) {
                hashTable.Remove(name + "+S");
                Save();
            }
        }
		/// <summary>
		/// Bool 타입 저장하기
		/// </summary>
		/// <param name="name">이름</param>
		/// <param name="value">값</param>
		protected bool SetBool(string name, bool value) {
			if (hashTable == null) {
				Load();
			}
			// bool.ToString gives "True" or "False", which bool.Parse in GetBool accepts.
			hashTable[name + "+BOOL"] = ToBase64String(value.ToString());
			Save();
			return value;
		}
		/// <summary>
		/// Bool 타입 불러오기
		/// </summary>
		/// <param name="name">이름</param>
		/// <param name="defaultValue">기본값</param>
		protected bool GetBool(string name, bool defaultValue = false) {
			if (hashTable == null) {
				Load();
			}
			if (hashTable.ContainsKey(name + "+BOOL")) {
				string value = hashTable[name + "+BOOL"].ToString();
				if (!string.IsNullOrEmpty(value)) {
					return bool.Parse(FromBase64String(value));
				}
			}
			return defaultValue;
		}
        /// <summary>
        /// byte[] 타입 저장하기
        /// </summary>
        /// <param name="name">이름</param>
        /// <param name="value">값</param>
        protected byte[] SetBytes(string name, byte[] value)
        {
            if (hashTable == null)
            {
                Load();
            }
            // Byte arrays are encrypted as they are, without the UTF-16 step used for strings.
            hashTable[name + "+BYTE"] = ToBase64String(value);
            Save();
            return value;
        }
        /// <summary>
        /// byte[] 타입 불러오기
        /// </summary>
        /// <param name="name">이름</param>
        /// <param name="defaultValue">기본값</param>
        protected byte[] GetBytes(string name, byte[] defaultValue = null)
        {
            if (hashTable == null)
            {
                Load();
            }
            if (hashTable.ContainsKey(name + "+BYTE"))
            {
                string value = hashTable[name + "+BYTE"].ToString();
                if (!string.IsNullOrEmpty(value))
                {
                    return BytesFromBase64String(value);
                }
            }
            return defaultValue;
        }

        protected string ToBase64String(byte[] data)
        {
            byte[] base64 = Encrypt(data);
            return Convert.ToBase64String(base64);
        }
        protected string ToBase64String(string data)
        {
            byte[] base64 = Encrypt(data);
            return Convert.ToBase64String(base64);
        }

        protected byte[] Encrypt(string data)
        {
            // UTF-16 gives two bytes per character, and FromBase64String decodes with the same
            // encoding.
            return Encrypt(Encoding.Unicode.GetBytes(data));
        }
        protected byte[] Encrypt(byte[] data)
        {
            // A new cipher with the same IV and key on each call makes equal plaintexts give equal
            // output. PKCS7 pads to 16-byte blocks: "1.5" is 6 UTF-16 bytes, giving 16 cipher
            // bytes and 24 base64 characters.
            Rijndael rijndaelCipher = Rijndael.Create();
            rijndaelCipher.Padding = PaddingMode.PKCS7;
            rijndaelCipher.IV = Encoding.ASCII.GetBytes(key1);
            rijndaelCipher.Key = Encoding.ASCII.GetBytes(key2);

            MemoryStream stream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(stream, rijndaelCipher.CreateEncryptor(), CryptoStreamMode.Write);
            cStream.Write(data, 0, data.Length);
            // FlushFinalBlock writes the last padded block; without it the output would lack its
            // final block.
            cStream.FlushFinalBlock();
            cStream.Close();
            cStream.Dispose();

            // MemoryStream.ToArray still works after closing the CryptoStream has closed the
            // underlying stream.
            byte[] bytes = stream.ToArray();
            stream.Close();
            stream.Dispose();

            return bytes;
        }

        protected string FromBase64String(string data)
        {
            byte[] decrypt = Decrypt(Convert.FromBase64String(data));
            return System.Text.Encoding.Unicode.GetString(decrypt);
        }
        protected byte[] BytesFromBase64String(string data)
        {
            return Decrypt(Convert.FromBase64String(data));
        }

        protected byte[] Decrypt(byte[] data)
        {
            // Inputs under 8 bytes are rejected with ArgumentException. Any ciphertext from
            // Encrypt is at least 16 bytes, and other malformed input fails when the padding is
            // removed.
            if (data.Length < 8)
            {
                throw new ArgumentException("Invalid input data");
            }

            Rijndael rijndaelCipher = Rijndael.Create();
            rijndaelCipher.Padding = PaddingMode.PKCS7;
            rijndaelCipher.IV = Encoding.ASCII.GetBytes(key1);
            rijndaelCipher.Key = Encoding.ASCII.GetBytes(key2);

            MemoryStream stream = new MemoryStream();
            // In write mode, ciphertext is pushed through the decryptor and the plaintext collects
            // in stream.
            CryptoStream cStream = new CryptoStream(stream, rijndaelCipher.CreateDecryptor(), CryptoStreamMode.Write);
            cStream.Write(data, 0, data.Length);
            cStream.FlushFinalBlock();
            cStream.Close();
            cStream.Dispose();

            byte[] bytes = stream.ToArray();
            stream.Close();
            stream.Dispose();

            return bytes;
        }
    }
}
