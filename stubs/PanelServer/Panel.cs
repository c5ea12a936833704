// Stand-in for the IPTV panel server: answers GET /panel_api.php from its data file panel.json
// (accounts, live categories, channels), checking the username and password it is sent. It takes
// requests sent to it directly and through a proxy setting (an absolute address in the request line).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

namespace PanelServer
{
    public static class Panel
    {
        public static void Main(string[] args)
        {
            var listener = Start(args.Length > 0 ? int.Parse(args[0]) : 25461);
            Console.WriteLine("Panel stand-in listening on " + listener.LocalEndpoint);
            Task.Delay(-1).Wait();
        }

        /// <summary>
        /// Listens on 127.0.0.1 (port 0 picks a free one) and answers each connection on its own.
        /// </summary>
        public static TcpListener Start(int port)
        {
            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "panel.json")));
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var client = await listener.AcceptTcpClientAsync();
                    _ = Task.Run(() => Serve(client, data));
                }
            });
            return listener;
        }

        private static void Serve(TcpClient client, JsonNode data)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                var requestLine = reader.ReadLine()?.Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }

                var uri = requestLine?.Length == 3 && requestLine[0] == "GET"
                    ? new Uri(new Uri("http://127.0.0.1/"), requestLine[1])
                    : null;
                var found = uri?.AbsolutePath == "/panel_api.php";
                var query = HttpUtility.ParseQueryString(uri?.Query ?? "");
                var body = found ? Answer(data, query["username"], query["password"]).ToJsonString() : "Not found";
                var bytes = Encoding.UTF8.GetBytes(body);
                var head = $"HTTP/1.1 {(found ? "200 OK" : "404 Not Found")}\r\nContent-Type: application/json\r\n"
                           + $"Content-Length: {bytes.Length}\r\nConnection: close\r\n\r\n";
                stream.Write(Encoding.ASCII.GetBytes(head));
                stream.Write(bytes);
            }
        }

        /// <summary>
        /// The account's user info, the live categories and the channels by stream id; any other
        /// username and password pair gets auth 0.
        /// </summary>
        private static JsonNode Answer(JsonNode data, string username, string password)
        {
            var account = data["accounts"].AsArray().FirstOrDefault(a =>
                (string)a["username"] == username && (string)a["password"] == password);
            if (account == null)
                return new JsonObject { ["user_info"] = new JsonObject { ["auth"] = 0 } };

            var channels = new JsonObject();
            foreach (var channel in data["channels"].AsArray())
                channels[channel["stream_id"].ToString()] = channel.DeepClone();
            return new JsonObject
            {
                ["user_info"] = new JsonObject
                {
                    ["username"] = username,
                    ["auth"] = 1,
                    ["exp_date"] = account["exp_date"]?.DeepClone()
                },
                ["categories"] = new JsonObject { ["live"] = data["categories"].DeepClone() },
                ["available_channels"] = channels
            };
        }
    }
}
