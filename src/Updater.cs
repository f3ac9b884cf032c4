/*
 * Reads, caches and versions resources that were downloaded into the UPDATE folder under
 * Application.persistentDataPath. Each resource file holds an Int32 IV length, the IV as UTF-8
 * text, an Int32 payload length and the AES payload. Data.DecryptAes turns that payload back into
 * CSV lines, a sprite, or a WAV decoded into an AudioClip. Sprites and clips are cached in static
 * dictionaries by file name, and the cache is consulted only after the file is confirmed on disk.
 * A JSON "Version" file maps each resource name to its version and records the app version; when
 * the app version changes, getDataVer deletes the whole folder, so every resource then reads as
 * version 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using LitJson;
using System.Linq;


public class Updater
{
    //Dictionaryテーブル
    private static Dictionary<string, Sprite> Sprites = new Dictionary<string, Sprite>();
    /// <summary>
    /// Static caches keyed by the name passed in; they last for the whole process, and
    /// DeleteSprites is the only method here that clears one.
    /// </summary>
    private static Dictionary<string, AudioClip> AudioClips = new Dictionary<string, AudioClip>();



    /// <summary>
    /// Returns the decrypted text split on CRLF only, so a file using bare LF comes back as a
    /// single line; returns null when the file is absent.
    /// </summary>
    public static string[] getScriptData(string fName)
    {
        string filePath = Application.persistentDataPath + "/" + dirUpdate + fName;
        if (File.Exists(filePath))
        {
            byte[] iv = null;
            byte[] dst = null;
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader br = new BinaryReader(fs))
                {
                    int count = br.ReadInt32();
                    iv = br.ReadBytes(count);

                    count = br.ReadInt32();
                    dst = br.ReadBytes(count);
                    br.Close();
                }
            }
            byte[] bytes;
            string iv_str = System.Text.Encoding.UTF8.GetString(iv);
            Data.DecryptAes(dst, iv_str, out bytes);

            string text = System.Text.Encoding.UTF8.GetString(bytes);
            string[] lines = text.Split(new string[] { "\r\n" }, System.StringSplitOptions.None);
            // Removes this three-byte sequence wherever it appears in the first line, so the first
            // field of the first row parses like the others.
            lines[0] = lines[0].Replace(System.Text.Encoding.UTF8.GetString(new byte[] { 0xEF, 0xBB, 0xBF }), string.Empty);

            return lines;
        }

        return null;
    }

    /// <summary>
    /// Returns the cached sprite for fName, or decrypts the file and builds one. The File.Exists
    /// check runs first, so once the file is gone the answer is null even if a sprite is cached.
    /// </summary>
    public static Sprite getSpriteData(string fName)
    {
        string filePath = Application.persistentDataPath + "/" + dirUpdate + fName;
        if (File.Exists(filePath))
        {
            if (Sprites.ContainsKey(fName))
            {
                return Sprites[fName];
            }
            else
            {
                byte[] iv = null;
                byte[] dst = null;
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        int count = br.ReadInt32();
                        iv = br.ReadBytes(count);

                        count = br.ReadInt32();
                        dst = br.ReadBytes(count);
                        br.Close();
                    }
                }
                byte[] bytes;
                string iv_str = System.Text.Encoding.UTF8.GetString(iv);
                Data.DecryptAes(dst, iv_str, out bytes);

                // Bytes 16-23 of a PNG hold the big-endian width and height from its IHDR chunk;
                // for example, 00 00 01 00 gives W = 256.
                int index = 16;
                int W = 0, H = 0;
                int i = 0;
                for (i = 0; i < 4; i++)
                {
                    W = W * 256 + bytes[index++];
                }

                for (i = 0; i < 4; i++)
                {
                    H = H * 256 + bytes[index++];
                }

                //横幅×高さのサイズのテクスチャ作成
                Texture2D texture = new Texture2D(W, H, TextureFormat.ATC_RGBA8, false);
                //バイト配列を画像に変換
                texture.LoadImage(bytes);
                texture.name = fName;
                // LoadImage has already resized the texture to the decoded image. Apply(true,
                // true) then uploads it and releases the CPU-side copy, so its pixels can no
                // longer be read back.
                texture.Compress(false);
                texture.Apply(true, true);

                //Texture2DからSpriteを作成
                Sprite newSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                newSprite.name = fName;
                Sprites.Add(fName, newSprite);
                return newSprite;
            }
        }
        return null;
    }

    public static void LoadAudioData(byte[] readBinary, string fName)
    {
        if (checkWav(readBinary))
        {
            // Header fields are little-endian. Bytes 34-35 give bits per sample, which is turned
            // into bytes per sample (16 bits gives 2); a result of 0 is raised to 1 so the
            // division below is never by zero.
            int bit = readBinary[35] * 256 + readBinary[34];
            int dataSize = bit / 8;
            if (dataSize == 0)
            {
                dataSize = 1;
            }
            // Bytes 22-23 hold the channel count in this header layout and are passed as
            // AudioClip's channels argument; its length is given in frames, samples per channel.
            int channels = readBinary[23] * 256 + readBinary[22];
            // Bytes 24-27 hold the sample rate and bytes 40-43 the length of the data chunk.
            int samplingrate = (((readBinary[27] * 256) + readBinary[26]) * 256 + readBinary[25]) * 256 + readBinary[24];
            int fileSize = 0;
            fileSize = (((readBinary[43] * 256) + readBinary[42]) * 256 + readBinary[41]) * 256 + readBinary[40];
            int availableSize = readBinary.Length - 44;
            // A negative or too-large data length is clamped to the bytes that actually follow the
            // 44-byte header.
            if (fileSize < 0 || fileSize > availableSize)
            {
                fileSize = availableSize;
            }
            float[] musicData = new float[fileSize / dataSize];
            // hosei ends as 256 to the power dataSize, the full range of one sample: 256 for 8-bit
            // samples and 65536 for 16-bit ones.
            int hosei = 0x01;
            for (int i = 0; i < dataSize; ++i)
            {
                hosei *= 256;
            }
            for (int i = 0; i < musicData.Length; ++i)
            {
                int musicSource = 0;
                for (int k = 0; k < dataSize; ++k)
                {
                    // Reads the sample's bytes from last to first, which assembles the
                    // little-endian value as an unsigned integer.
                    musicSource = (musicSource * 256) + readBinary[44 + i * dataSize + dataSize - (k + 1)];
                }
                if (dataSize > 1)
                {
                    // Multi-byte samples are signed, so values in the upper half wrap to negative.
                    // For the 16-bit bytes 00 80, musicSource is 32768; since 32768 * 2 >= 65536,
                    // it becomes -32768, and the stored float is -65536 / 65536 = -1.
                    if (musicSource * 2 >= hosei)
                    {
                        musicSource -= hosei;
                    }
                }
                else
                {
                    // 8-bit samples are unsigned and centred on 128, so 255 becomes 127 and scales
                    // to 254 / 256, about 0.99.
                    musicSource -= 128;
                }
                musicData[i] = (musicSource * 2) / (float)hosei;
            }

            // The sample count is divided by channels to give frames per channel. fName must not
            // already be cached, because Dictionary.Add throws on a duplicate key.
            AudioClip audioClip = AudioClip.Create(fName, musicData.Length / channels, channels, samplingrate, false, false);
            audioClip.SetData(musicData, 0);
            AudioClips.Add(fName, audioClip);
        }
    }

    /// <summary>
    /// Returns the cached clip, or decrypts the file and decodes it through LoadAudioData. Returns
    /// null when the file is missing or the data fails checkWav, since nothing is cached in either
    /// case.
    /// </summary>
    public static AudioClip getAudioData(string fName)
    {
        string filePath = Application.persistentDataPath + "/" + dirUpdate + fName;
        if (File.Exists(filePath))
        {
            if (AudioClips.ContainsKey(fName))
            {
                return AudioClips[fName];
            }
            else
            {
                byte[] iv = null;
                byte[] dst = null;
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        int count = br.ReadInt32();
                        iv = br.ReadBytes(count);

                        count = br.ReadInt32();
                        dst = br.ReadBytes(count);
                        br.Close();
                    }
                }
                byte[] bytes;
                string iv_str = System.Text.Encoding.UTF8.GetString(iv);
                Data.DecryptAes(dst, iv_str, out bytes);
                LoadAudioData(bytes,fName);
                if (AudioClips.ContainsKey(fName))
                {
                    return AudioClips[fName];
                }
            }
        }
        return null;
    }

    //バイナリがWav形式かどうか調べる関数
    public static bool checkWav(byte[] bytes)
    {
        // Accepts only the canonical 44-byte layout: RIFF and WAVE tags at offsets 0 and 8 and the
        // "data" tag at 36. A file with any extra chunk before its samples is rejected.
        if (bytes == null || bytes.Length < 44) return false;
        if (bytes[0] != 0x52) return false;         // R
        if (bytes[1] != 0x49) return false;         // I
        if (bytes[2] != 0x46) return false;         // F
        if (bytes[3] != 0x46) return false;         // F
        if (bytes[8] != 0x57) return false;         // W
        if (bytes[9] != 0x41) return false;         // A
        if (bytes[10] != 0x56) return false;        // V
        if (bytes[11] != 0x45) return false;        // E
        if (bytes[36] != 0x64) return false;        // d
        if (bytes[37] != 0x61) return false;        // a
        if (bytes[38] != 0x74) return false;        // t
        if (bytes[39] != 0x61) return false;        // a
        return true;
    }

    /// <summary>
    /// Strips the extension because UpdaterControll stores downloads without one; for example,
    /// "bg.png" is looked up as UPDATE/bg.
    /// </summary>
    public static bool FileExists(string fName)
    {
        string filePath = Application.persistentDataPath + "/" + dirUpdate + Path.GetFileNameWithoutExtension(fName);
        if (File.Exists(filePath))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Destroys each cached sprite's texture and starts an empty cache, so the next getSpriteData
    /// call rebuilds from disk.
    /// </summary>
    public static void DeleteSprites()
    {
        foreach(Sprite sprite in Sprites.Values)
        {
			Object.Destroy(sprite.texture);
        }

        Sprites = new Dictionary<string, Sprite>();
    }

    //バージョン情報更新用
    public const string dirUpdate = "UPDATE/";
    public const string fNameDataVer = "Version";

    /// <summary>
    /// Loads the Version file, which UpdateDataVer writes as one length-prefixed BinaryWriter
    /// string of JSON. Returns null when the file is missing. If the stored appVer differs from
    /// Data.getAppVer(), it deletes the whole update folder and also returns null.
    /// </summary>
    private static DataVer getDataVer()
    {
        string filePath = Application.persistentDataPath + "/" + dirUpdate + fNameDataVer;

        if (File.Exists(filePath))
        {
            FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);

            fs.Seek(0, SeekOrigin.Begin);
            string text = br.ReadString();
            br.Close();

            Data.settingJson();
            DataVer dataver = DataVerJson_To_DataVer(JsonMapper.ToObject<DataVerJson>(text));
            if (dataver.appVer == Data.getAppVer())
            {
                return dataver;
            }
            else
            {
                DeleteUpdateData();

                return null;
            }
        }

        return null;
    }

    /// <summary>
    /// Deletes only the files directly inside the folder, clearing their attributes first so
    /// read-only files can go, then removes the emptied folder.
    /// </summary>
    private static void DeleteUpdateData()
    {
        string path = Application.persistentDataPath + "/" + dirUpdate;
        if (Directory.Exists(path))
        {
            string[] files = Directory.GetFiles(path);
            foreach (string f in files)
            {
                File.SetAttributes(f, FileAttributes.Normal);
                File.Delete(f);
            }

            Directory.Delete(path);
        }
    }

    /// <summary>
    /// Writes the JSON to a temporary file and then copies it over the real one, so an exception
    /// while writing leaves the previous Version file intact.
    /// </summary>
    private static void UpdateDataVer(DataVer dataver)
    {
        string loadPath = Application.persistentDataPath + "/" + dirUpdate;

        string filePath = loadPath + fNameDataVer;
        string tmpFilePath = loadPath + "tmp_" + fNameDataVer;

        Directory.CreateDirectory(loadPath);

        FileStream fs = new FileStream(tmpFilePath, FileMode.Create, FileAccess.Write);
        BinaryWriter bw = new BinaryWriter(fs);

        Data.settingJson();
        string str = JsonMapper.ToJson(DataVer_To_DataVerJson(dataver));
        bw.Write(str);
        bw.Close();

        File.Copy(tmpFilePath, filePath, true);
        File.Delete(tmpFilePath);
    }

    /// <summary>
    /// リソース名で管理しているバージョン情報を扱う
    /// </summary>
    /// <param name="fname"></param>
    /// <returns></returns>
    public static int getResourceDataVer(string fname)
    {
        // Rereads the Version file on every call. Returns 0 when there is no record, the app
        // version changed, or the resource file is gone, so any listed version of 1 or more counts
        // as newer.
        DataVer dataver = getDataVer();
        if (dataver != null && dataver.FileDataVer.ContainsKey(fname))
        {
            if (FileExists(fname))
            {
                return dataver.FileDataVer[fname];
            }
            else
            {
                // This removal changes only the copy just read; the Version file on disk is not
                // rewritten here.
                dataver.FileDataVer.Remove(fname);
                return 0;
            }
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Read-modify-write of the whole Version file: sets fname's version, stamps the current app
    /// version and saves. If the stored app version differed, getDataVer has already deleted the
    /// folder, so the file starts over with this one entry.
    /// </summary>
    public static void UpdateResourceDataVer(string fname, int ver)
    {
        DataVer dataver = getDataVer();

        if (dataver == null)
        {
            dataver = new DataVer();
        }

        if (dataver.FileDataVer == null)
        {
            dataver.FileDataVer = new Dictionary<string, int>();
        }

        if (dataver.FileDataVer.ContainsKey(fname))
        {
            dataver.FileDataVer[fname] = ver;
        }
        else
        {
            dataver.FileDataVer.Add(fname, ver);
        }

        dataver.appVer = Data.getAppVer();

        UpdateDataVer(dataver);
    }

    /// <summary>
    /// DataVerJson型のデータをDataVer型に変換
    /// </summary>
    /// <param name="dataver_json">変換前のDataVerJson型のデータ</param>
    /// <returns>変換したDataVer型のデータ</returns>
    private static DataVer DataVerJson_To_DataVer(DataVerJson dataver_json)
    {
        DataVer dataver = new DataVer();
        dataver.appVer = dataver_json.appVer;

        // Pairs names and versions by index and drops the surplus of the longer array; a repeated
        // name makes Add throw.
        int minlength = Mathf.Min(dataver_json.FileNames.Length, dataver_json.FileVersions.Length);
        for (int i = 0; i < minlength; i++)
        {
            dataver.FileDataVer.Add(dataver_json.FileNames[i], dataver_json.FileVersions[i]);
        }

        return dataver;
    }

    /// <summary>
    /// DataVer型のデータをDataVerJson型に変換
    /// </summary>
    /// <param name="dataver">変換前のDataVer型のデータ</param>
    /// <returns>変換したDataVerJson型のデータ</returns>
    private static DataVerJson DataVer_To_DataVerJson(DataVer dataver)
    {
        // A Dictionary's Keys and Values enumerate in the same order, so index i of both arrays
        // belongs to the same entry.
        DataVerJson dataver_json = new DataVerJson();

        dataver_json.appVer = dataver.appVer;
        dataver_json.FileNames = dataver.FileDataVer.Keys.ToArray<string>();
        dataver_json.FileVersions = dataver.FileDataVer.Values.ToArray<int>();

        return dataver_json;
    }
}

/// <summary>
/// In-memory form of the Version file. DataVerJson below is the stored form, with the dictionary
/// split into two parallel arrays.
/// </summary>
public class DataVer
{
    /// <summary>
    /// アプリバージョン
    /// </summary>
    public string appVer;

    /// <summary>
    /// 各ファイルのバージョン管理を行うDictionary
    /// </summary>
    public Dictionary<string, int> FileDataVer = new Dictionary<string, int>();
}

/// <summary>
/// JsonMapper
/// </summary>
public class DataVerJson
{
    /// <summary>
    /// アプリバージョン
    /// </summary>
    public string appVer;

    /// <summary>
    /// 各ファイルのバージョン管理を行うDictionaryのkey
    /// </summary>
    public string[] FileNames;

    /// <summary>
    /// 各ファイルのバージョン管理を行うDictionaryのvalue
    /// </summary>
    public int[] FileVersions;
}
