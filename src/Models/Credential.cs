/*
 * One stored login, whose Id SQLite assigns on insert through AutoIncrement.
 */
using SQLite;

namespace TXTvault.Models;
public class Credential
{
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public string Title { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }
    public bool Favorite { get; set; }
}
