// Stand-in for a real mail server, for trying and testing MailTo: SMTP through the SmtpServer package.
// Usage: SmtpStub PORT USER PASSWORD CERT.pem KEY.pem
using System;
using System.Buffers;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.Protocol;
using SmtpServer.Storage;
using ServiceProvider = SmtpServer.ComponentModel.ServiceProvider;

// Runs a loopback SMTP server requiring the given user and password, and writes each received
// message's raw bytes to standard output.
int port = int.Parse(args[0]);
var options = new SmtpServerOptionsBuilder()
    .Endpoint(e => e.Endpoint(new IPEndPoint(IPAddress.Loopback, port))
        .AuthenticationRequired()
        .AllowUnsecureAuthentication(port == 25)
        .Certificate(X509Certificate2.CreateFromPemFile(args[3], args[4])))
    .Build();
var services = new ServiceProvider();
services.Add(new DelegatingUserAuthenticator((user, password) => user == args[1] && password == args[2]));
services.Add(new ConsoleStore());
await new SmtpServer.SmtpServer(options, services).StartAsync(CancellationToken.None);

class ConsoleStore : MessageStore
{
    public override Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction,
        ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
    {
        using var stdout = Console.OpenStandardOutput();
        foreach (var segment in buffer)
            stdout.Write(segment.Span);
        stdout.Flush();
        return Task.FromResult(SmtpResponse.Ok);
    }
}
