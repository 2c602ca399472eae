/*
 * Exercises Connection on a throwaway database for each test. One test covers creating, listing,
 * updating and deleting credentials, and checks that the raw rows hold no plaintext password. The
 * other covers the seeded settings, updates by key and reopening the same file.
 */
using System;
using System.IO;
using System.Linq;
using TXTvault.Models;
using Xunit;

namespace TXTvault.Tests;

// Connection keeps its database under the application-data folder, which XDG_CONFIG_HOME names on
// this machine: each test gets a fresh one, created first, since a missing folder counts as "".
public class ConnectionTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private readonly Connection connection;

    public ConnectionTests()
    {
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        connection = new Connection();
    }

    public void Dispose()
    {
        // The database is closed first, because the folder delete can fail while the file is still
        // open.
        connection.db.Close();
        Directory.Delete(folder, true);
    }

    [Fact]
    public void CredentialsAreStoredEncryptedAndListedFavoritesFirst()
    {
        int mail = connection.createCredential("Mail", "me@example.org", "first secret", false);
        int bank = connection.createCredential("Bank", "me", "second secret", true);

        // Bank is the favorite, so it must be listed first even though it was created second. The
        // listed passwords come back readable.
        var listed = connection.GetCredentials();
        Assert.Equal(new[] { "Bank", "Mail" }, listed.Select(c => c.Title));
        Assert.Equal(new[] { "second secret", "first secret" }, listed.Select(c => c.Password));
        // Read straight from the table, bypassing GetCredentials, no stored password may contain
        // the plaintext.
        Assert.DoesNotContain(connection.db.Table<Credential>().ToList(), c => c.Password.Contains("secret"));

        // updateCredential returns the Id it changed, and deleteCredential returns true on
        // success.
        Assert.Equal(mail, connection.updateCredential(mail, "Webmail", "me@example.org", "changed", false));
        Assert.True(connection.deleteCredential(bank));
        Credential left = Assert.Single(connection.GetCredentials());
        Assert.Equal(("Webmail", "changed"), (left.Title, left.Password));
    }

    [Fact]
    public void ConfigIsSeededOnceAndUpdatedByKey()
    {
        Assert.Equal("English", connection.readConfig("Language"));
        // A fresh database reads null for Enter, which MainWindow treats as first start.
        Assert.Null(connection.readConfig("Enter"));
        Assert.Null(connection.readConfig("NoSuchKey"));

        Assert.True(connection.updateConfig("Enter", "vault password"));
        Assert.Equal("vault password", connection.readConfig("Enter"));
        // Enter and NoSuchKey both read null, yet only Enter may be updated; the unknown key is
        // refused, not added.
        Assert.False(connection.updateConfig("NoSuchKey", "value"));

        // Opening the same database again keeps what was stored.
        Connection reopened = new Connection();
        Assert.Equal("vault password", reopened.readConfig("Enter"));
        reopened.db.Close();
    }
}
