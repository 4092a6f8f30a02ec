// Stand-in for the SecuredPlayerPrefs saved-settings asset: typed keys kept in a plain text file
// (one "key<TAB>type<TAB>value" line each), so a second start sees the first one's save.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public static class SecuredPlayerPrefs
{
    static string file = "save.txt";
    static Dictionary<string, string[]> values;

    // The host sets where the save lives; setting it reads that file.
    public static string path
    {
        get { return file; }
        set { file = value; values = null; }
    }

    static Dictionary<string, string[]> Values
    {
        get
        {
            if (values != null) return values;
            values = new Dictionary<string, string[]>();
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] p = line.Split('\t');
                    if (p.Length == 3) values[p[0]] = new[] { p[1], p[2] };
                }
            return values;
        }
    }

    public static void SetSecretKey(string key) { }

    public static bool HasKey(string key) { return Values.ContainsKey(key); }

    static string Get(string key, string type)
    {
        string[] v;
        return Values.TryGetValue(key, out v) && v[0] == type ? v[1] : null;
    }

    public static int GetInt(string key, int defaultValue)
    {
        string v = Get(key, "int");
        return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
    }

    public static int GetInt(string key) { return GetInt(key, 0); }

    public static float GetFloat(string key, float defaultValue)
    {
        string v = Get(key, "float");
        return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
    }

    public static float GetFloat(string key) { return GetFloat(key, 0f); }

    public static bool GetBool(string key, bool defaultValue)
    {
        string v = Get(key, "bool");
        return v == null ? defaultValue : v == "true";
    }

    public static bool GetBool(string key) { return GetBool(key, false); }

    public static void SetInt(string key, int value) { Values[key] = new[] { "int", value.ToString(CultureInfo.InvariantCulture) }; }

    public static void SetFloat(string key, float value) { Values[key] = new[] { "float", value.ToString("R", CultureInfo.InvariantCulture) }; }

    public static void SetBool(string key, bool value) { Values[key] = new[] { "bool", value ? "true" : "false" }; }

    public static void Save()
    {
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string[]> p in Values) lines.Add(p.Key + "\t" + p.Value[0] + "\t" + p.Value[1]);
        lines.Sort(System.StringComparer.Ordinal);
        File.WriteAllLines(file, lines);
    }
}
