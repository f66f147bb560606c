// Replacement for the studio's time server: answers GET /time with the Unix time in seconds, also
// when asked as an HTTP proxy (GET http://time.studio.example/time), so http_proxy pointed at it
// sends the game's time address here. Usage: TimeServer PORT (listens on 127.0.0.1).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
listener.Start();
Console.WriteLine("Time server listening on 127.0.0.1:" + args[0]);
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => Answer(client));
}

static void Answer(TcpClient client)
{
    using (client)
    using (var stream = client.GetStream())
    {
        var reader = new StreamReader(stream, Encoding.ASCII);
        var request = (reader.ReadLine() ?? "").Split(' ');
        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
        var found = request.Length > 1 && request[0] == "GET" && new Uri(new Uri("http://localhost"), request[1]).AbsolutePath == "/time";
        var body = found ? DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString() : "Not Found";
        var answer = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") +
            "\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
        stream.Write(answer, 0, answer.Length);
    }
}
