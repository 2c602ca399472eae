/*
 * A settings row whose primary key, Key, allows each key to be stored only once.
 */
using SQLite;

namespace TXTvault.Models;
public class Config
{
    [PrimaryKey]
    public string Key { get; set; }
    public string Value { get; set; }
}
