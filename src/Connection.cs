/*
 * Keeps credentials and key/value settings in a SQLite file under the user's application data
 * folder. The constructor runs first: it creates the folder, file and tables and seeds default
 * settings. Credential writes pass passwords through Encrypt and reads through Decrypt, so the
 * database holds Base64 of IV plus ciphertext while callers see plaintext. Settings are fetched by
 * their key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SQLite;
using System.Security.Cryptography;
using System.IO;

namespace TXTvault;
public class Connection
{
    public SQLite.SQLiteConnection db;
    /// <summary>
    /// Its UTF-8 bytes are the AES key for both Encrypt and Decrypt, so their length must be a
    /// valid AES key size (16, 24 or 32 bytes). Changing it leaves stored passwords undecryptable.
    /// </summary>
    private string keyword = "YOUR-32-CHARACTER-ENCRYPTION-KEY";

    public Connection()
    {
        Console.WriteLine("Creating database, if it doesn't already exist");
        string app = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        if (!Directory.Exists(Path.Combine(app, "txtvault")))
            Directory.CreateDirectory((Path.Combine(app, "txtvault")));

        if (!File.Exists(Path.Combine(app, "txtvault", "vaultcore.db3")))
        {
            FileStream stream = File.Create(Path.Combine(app, "txtvault", "vaultcore.db3"));
            stream.Close();
            stream.Dispose();
        }

        string databasepath = Path.Combine(app, "txtvault", "vaultcore.db3");
        db = new SQLiteConnection(databasepath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
        db.CreateTable<Models.Credential>();
        db.CreateTable<Models.Config>();
        // Defaults are seeded only into an empty Config table, so existing settings survive later
        // starts. updateConfig relies on these rows existing.
        if(db.Table<Models.Config>().Count() == 0)
        {
            db.Insert(new Models.Config { Key = "Enter", Value = ""});
            db.Insert(new Models.Config { Key = "Question", Value = ""});
            db.Insert(new Models.Config { Key = "Answer", Value = ""});
            db.Insert(new Models.Config { Key = "DefaultUsername", Value = ""});
            db.Insert(new Models.Config { Key = "Language", Value = "English"});
            db.Insert(new Models.Config { Key = "ProtectBackup", Value = "true"});
        }
    }

    // Credentials - create, read, delete, get all, update

    public int createCredential(string title, string username, string password, bool favorite)
    {
        try
        {
            Models.Credential credential = new Models.Credential
            {
                Title = title,
                Username = username,
                Password = "",
                Favorite = favorite,
            };
            // A null password is stored as an empty string, which the read methods leave
            // undecrypted.
            if(password != null)
            {
                credential.Password = Encrypt(password);
            }
            
            db.Insert(credential);
            // Insert fills in the generated Id; -1 signals any failure.
            return credential.Id;
        }
        catch (Exception ex)
        {
            return -1;
        }
    }

    public Models.Credential readCredential(int id)
    {
        // There is no catch here, so a missing id or a Base64 or decryption error reaches the
        // caller.
        Models.Credential credential = db.Get<Models.Credential>(id);
        if(!string.IsNullOrEmpty(credential.Password))
        {
            credential.Password = Decrypt(credential.Password);
        }
        return credential;
    }

    public bool deleteCredential(int id)
    {
        try
        {
            db.Delete<Models.Credential>(id);
            return true;
        }
        catch (Exception ex)
        {
            return false;
        }
    }

    public List<Models.Credential> GetCredentials()
    {
        // Favorites come first because true sorts above false in descending order. Passwords are
        // decrypted in place on the returned objects.
        var credentials = db.Table<Models.Credential>().OrderByDescending(m => m.Favorite).ToList();
        for(int i = 0; i < credentials.Count; i++)
        {
            if(credentials[i].Password != null && credentials[i].Password != "")
            {
                credentials[i].Password = Decrypt(credentials[i].Password);
            }
        }
        return credentials;
    }

    public int updateCredential(int id, string title, string username, string password, bool favorite)
    {
        try
        {
            Models.Credential credential = db.Get<Models.Credential>(id);
            credential.Title = title;
            credential.Username = username;
            // Unlike createCredential, a null password stays null here rather than becoming an
            // empty string. Both are skipped when reading.
            if(password != null)
            {
                password = Encrypt(password);
            }
            credential.Password = password;
            credential.Favorite = favorite;
            db.Update(credential);
            return id;
        }
        catch (Exception ex)
        {
            return -1;
        }
    }

    // Configurations - read and write

    public string readConfig(string key)
    {
        try
        {
            // Empty values, missing keys and failed lookups all return null, so callers cannot
            // tell them apart.
            Models.Config config = db.Get<Models.Config>(key);
            if (config.Value != "" && config.Value != null)
            {
                return config.Value;
            }
            return null;
        }
        catch(Exception ex)
        {
            return null;
        }
    }

    public bool updateConfig(string key, string value)
    {
        try
        {
            // Any failure in the lookup or the update returns false.
            Models.Config config = db.Get<Models.Config>(key);
            config.Value = value;
            db.Update(config);
            return true;
        }
        catch (Exception ex)
        {
            return false;
        }
    }

    public string Encrypt(string plaintext)
    {
        byte[] data = Encoding.UTF8.GetBytes(plaintext);
        byte[] key = Encoding.UTF8.GetBytes(keyword);

        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            // A fresh random IV per call makes the same password encrypt differently each time.
            // The IV is written unencrypted ahead of the ciphertext so Decrypt can recover it.
            aes.GenerateIV();
            ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
            using (MemoryStream msEncrypt = new MemoryStream())
            {
                msEncrypt.Write(aes.IV, 0, aes.IV.Length);
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    csEncrypt.Write(data, 0, data.Length);
                    csEncrypt.FlushFinalBlock();
                }
                // For example, a 5-byte plaintext pads to one 16-byte block under the default
                // PKCS7 padding; adding the 16-byte IV gives 32 bytes, or 44 Base64 characters.
                return Convert.ToBase64String(msEncrypt.ToArray());
            }
        }
    }

    public string Decrypt(string ciphertext)
    {
        byte[] data = Convert.FromBase64String(ciphertext);
        byte[] key = Encoding.UTF8.GetBytes(keyword);

        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            // BlockSize is 128 bits, so the first 16 decoded bytes are the IV and the rest is
            // ciphertext.
            byte[] ivBytes = new byte[aes.BlockSize / 8];
            Array.Copy(data, ivBytes, ivBytes.Length);
            aes.IV = ivBytes;
            ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);
            using (MemoryStream msDecrypt = new MemoryStream())
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Write))
                {
                    csDecrypt.Write(data, ivBytes.Length, data.Length - ivBytes.Length);
                    // FlushFinalBlock strips the padding. A wrong key or altered data usually
                    // makes it throw instead of returning text.
                    csDecrypt.FlushFinalBlock();
                }
                byte[] decryptedData = msDecrypt.ToArray();
                return Encoding.UTF8.GetString(decryptedData);
            }
        }
    }
}
