// Stand-in server for what the page talks to and can't reach here, on 127.0.0.1:
//  - the machinery marketplace site: the files under site/ served by path (listing pages chained by a
//    next-page link, and the items' detail pages); a missing file is a plain 404;
//  - the suite's REST (OData) server: /odata/<Entity> kept in memory, seeded from seed.json; GET
//    evaluates the filter ($filter or filter: eq, gt, and, parentheses) and $count=true, POST creates
//    with a new ID (a list's ListID is its ID) owned by the X-Account-Id header's account, PUT or PATCH
//    updates the record with the body's ID.
// Usage: Server.exe [port] [seed file]   (default 8750, seed.json)
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 8750;
            var root = AppDomain.CurrentDomain.BaseDirectory;
            var server = new StandInServer(port, Path.Combine(root, "site"), File.ReadAllText(args.Length > 1 ? args[1] : Path.Combine(root, "seed.json")));
            Console.WriteLine($"Stand-in server on http://127.0.0.1:{port}/");
            server.Run();
        }
    }

    public class StandInServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string site;
        private readonly Dictionary<string, List<JObject>> entities;
        private int nextId = 1000;

        public StandInServer(int port, string site, string seed)
        {
            this.site = site;
            entities = JsonConvert.DeserializeObject<Dictionary<string, List<JObject>>>(seed);
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
        }

        public void Run()
        {
            while (listener.IsListening)
            {
                var context = listener.GetContext();
                try { Answer(context); }
                catch (Exception ex)
                {
                    // A client that went away can't be answered.
                    try { Write(context.Response, 400, "text/plain", ex.Message); } catch (Exception) { }
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            if (!path.StartsWith("/odata/"))
            {
                var file = Path.GetFullPath(Path.Combine(site, path.TrimStart('/')));
                if (file.StartsWith(Path.GetFullPath(site)) && File.Exists(file))
                    Write(context.Response, 200, file.EndsWith(".svg") ? "image/svg+xml" : "text/html; charset=utf-8", File.ReadAllText(file));
                else
                    Write(context.Response, 404, "text/plain", "Not found");
                return;
            }
            var name = path.Substring("/odata/".Length);
            List<JObject> records;
            lock (entities)
            {
                if (!entities.TryGetValue(name, out records)) entities[name] = records = new List<JObject>();
                if (request.HttpMethod == "GET")
                {
                    var query = System.Web.HttpUtility.ParseQueryString(request.Url.Query);
                    var filter = query["$filter"] ?? query["filter"];
                    var found = records.Where(r => filter == null || Filter.Matches(filter, r)).ToList();
                    var answer = new JObject { ["@odata.context"] = $"$metadata#{name}", ["value"] = new JArray(found) };
                    if (query["$count"] == "true") answer["@odata.count"] = found.Count;
                    Write(context.Response, 200, "application/json", answer.ToString());
                    return;
                }
                var body = JObject.Parse(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd());
                if (request.HttpMethod == "POST")
                {
                    body["ID"] = (nextId++).ToString();
                    if (name == "ModulesMyList") body["ListID"] = body["ID"];
                    if (body["OwnerID"] == null) body["OwnerID"] = request.Headers["X-Account-Id"];
                    records.Add(body);
                    Write(context.Response, 201, "application/json", body.ToString());
                }
                else
                {
                    // The record is found by the body's ID, not by a key in the resource path,
                    // which is how OData addresses a single entity. Any method other than GET and
                    // POST ends up here.
                    var record = records.FirstOrDefault(r => (string)r["ID"] == (string)body["ID"]);
                    if (record == null) { Write(context.Response, 404, "text/plain", "No such record"); return; }
                    // Both PUT and PATCH merge the body into the record, whereas OData's PUT
                    // replaces the whole entity.
                    record.Merge(body);
                    Write(context.Response, 200, "application/json", record.ToString());
                }
            }
        }

        private static void Write(HttpListenerResponse response, int status, string type, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = type;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }

    /// <summary>Evaluates the OData filter forms that the page sends: field eq|gt value, and, parentheses.</summary>
    public static class Filter
    {
        public static bool Matches(string filter, JObject record)
        {
            var tokens = Regex.Matches(filter, @"'(?:[^']|'')*'|\(|\)|[^\s()]+").Cast<Match>().Select(m => m.Value).ToList();
            var position = 0;
            var result = And(tokens, ref position, record);
            if (position != tokens.Count) throw new FormatException($"Unexpected '{tokens[position]}' in filter");
            return result;
        }

        private static bool And(List<string> tokens, ref int position, JObject record)
        {
            var result = Term(tokens, ref position, record);
            while (position < tokens.Count && tokens[position] == "and")
            {
                position++;
                result &= Term(tokens, ref position, record);
            }
            return result;
        }

        private static bool Term(List<string> tokens, ref int position, JObject record)
        {
            if (tokens[position] == "(")
            {
                position++;
                var inner = And(tokens, ref position, record);
                if (tokens[position++] != ")") throw new FormatException("Missing ')' in filter");
                return inner;
            }
            var field = record[tokens[position++]];
            var op = tokens[position++];
            var literal = tokens[position++];
            var value = literal.StartsWith("'") ? literal.Substring(1, literal.Length - 2).Replace("''", "'") : literal;
            switch (op)
            {
                // Strings are compared ignoring case here, whereas OData's eq on strings is
                // case-sensitive.
                case "eq": return field != null && string.Equals(field.ToString(), value, StringComparison.OrdinalIgnoreCase);
                // gt holds here only when the field's value reads as a number, whereas OData's gt
                // also orders strings and dates.
                case "gt": return field != null && double.TryParse(field.ToString(), out var number) && number > double.Parse(value);
                default: throw new FormatException($"Unknown operator '{op}'");
            }
        }
    }
}
