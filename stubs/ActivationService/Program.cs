// Stand-in for the product-activation web service, a licence server that can't be had here. It
// answers the SOAP calls of ActivationService on any path and refuses every request: no key,
// setting or argument makes it answer Valid or true.
namespace ActivationService
{
    #region Using Directives

    using System;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Xml;

    #endregion

    public static class Program
    {
        /// <summary>
        /// The body of the last request received.
        /// </summary>
        public static string LastRequest { get; private set; }

        public static void Main(string[] args)
        {
            Start(args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Listens on the prefix, for example http://127.0.0.1:8080/, and answers on a
        /// background thread.
        /// </summary>
        public static void Start(string prefix)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    Answer(listener.GetContext());
                }
            }) { IsBackground = true }.Start();
        }

        private static void Answer(HttpListenerContext context)
        {
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            LastRequest = body;
            Console.WriteLine(body);

            XmlDocument request = new XmlDocument();
            request.LoadXml(body);
            string call = request.SelectSingleNode("/*/*[local-name()='Body']/*").LocalName;

            string result;
            switch (call)
            {
                case "ActivateProduct":
                case "ValidateActivation":
                case "IsFeedbackServiceKeyValid":
                    result = "<Status>Invalid</Status>";
                    break;
                case "SessionPing":
                case "RegisterUser":
                    result = "false";
                    break;
                case "RequestSession":
                    result = "<SessionID>0</SessionID>";
                    break;
                case "GetAllowedUsersCount":
                    result = "<ExternalUsersCount>0</ExternalUsersCount><InternalUsersCount>0</InternalUsersCount>";
                    break;
                default:
                    result = null;
                    break;
            }

            if (result != null)
            {
                result = "<" + call + "Result>" + result + "</" + call + "Result>";
            }

            byte[] reply = Encoding.UTF8.GetBytes(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                "<" + call + "Response xmlns=\"http://tempuri.org/\">" + result + "</" + call + "Response>" +
                "</soap:Body></soap:Envelope>");
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = reply.Length;
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }
    }
}
