/*
 * Holds connection details given on the command line and turns them back into an argument array.
 * Each of the five switch constants is followed by its value. The password travels encrypted with
 * this class's own key, while UserPassword holds it in clear. The parsing constructor and
 * GetArguments use the same switches and key, so an array from GetArguments parses back to the
 * same property values.
 */
namespace BeldeRex.QuickSQL.Engine;

internal class CommandLineConnectInfo
{
    private const string key = "<command-line-key>";
    public const string SourceArg = "-s";
    public const string ServerTypeArg = "-t";
    public const string UserNameArg = "-u";
    public const string PasswordArg = "-p";
    public const string DatabaseArg = "-d";
    public CommandLineConnectInfo(string[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            // Only the switch is lower-cased, so "-S" matches "-s"; values are kept exactly as
            // given.
            var arg = args.ElementAt(i).ToLower();
            var nextArg = args.ElementAtOrDefault(i + 1);
            // A switch in last position has no value and ends parsing; e.g. ["-s"] alone leaves
            // every property null.
            if (nextArg == null)
            {
                break;
            }
            switch (arg)
            {
                case SourceArg:
                    Source = nextArg;
                    break;
                case ServerTypeArg:
                    ServerType = nextArg;
                    break;
                case UserNameArg:
                    UserName = nextArg;
                    break;
                case PasswordArg:
                    // Decrypts with the same key that GetArguments encrypts with, so a round trip
                    // gives back the clear password.
                    UserPassword = Password.Decrypt(key, nextArg);
                    break;
                case DatabaseArg:
                    Database = nextArg;
                    break;
            }
        }
    }

    public CommandLineConnectInfo(string serverType, string source, string userName, string password, string database)
    {
        ServerType = serverType;
        Source = source;
        UserName = userName;
        UserPassword = password;
        Database = database;
    }

    public string Source { get; set; }
    public string ServerType { get; set; }
    public string UserName { get; set; }
    public string UserPassword { get; set; }
    public string Database { get; set; }

    /// <summary>
    /// Each switch and each value is an element of its own, as the parsing constructor takes them.
    /// </summary>
    public string[]? GetArguments()
    {
        List<string> args = new List<string>();

        // Blank properties are left out; e.g. ServerType "X" and Source "db" with the rest blank
        // give ["-t","X","-s","db"].
        if (!string.IsNullOrWhiteSpace(ServerType))
        {
            args.AddRange([ServerTypeArg, ServerType]);
        }

        if (!string.IsNullOrWhiteSpace(Source))
        {
            args.AddRange([SourceArg, Source]);
        }

        if (!string.IsNullOrWhiteSpace(UserName))
        {
            args.AddRange([UserNameArg, UserName]);
        }

        if (!string.IsNullOrWhiteSpace(UserPassword))
        {
            args.AddRange([PasswordArg, Password.Encrypt(key, UserPassword)]);
        }

        if (!string.IsNullOrWhiteSpace(Database))
        {
            args.AddRange([DatabaseArg, Database]);
        }
        return args.ToArray();
    }
}
