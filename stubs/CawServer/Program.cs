// Stand-in for the CAW web service, which can't be had here: answers the five ESPORT operations that
// CawTab calls, over SOAP 1.1, from data.xml beside it (or the data file given second).
// Usage: CawServer [prefix, default http://127.0.0.1:8080/] [data file]
using System.Net;
using System.Text;
using System.Xml.Linq;

XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/", tempuri = "http://tempuri.org/";
var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8080/";
var data = XElement.Load(args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data.xml"));
var presences = new List<XElement>();
var listener = new HttpListener();
listener.Prefixes.Add(prefix);
listener.Start();
Console.WriteLine("CAW web service stand-in listening on " + prefix);
while (true)
{
    var context = listener.GetContext();
    var call = XDocument.Load(context.Request.InputStream).Root.Element(soap + "Body").Elements().First();
    var operation = call.Name.LocalName;
    var esport = Answer(operation, XElement.Parse(call.Element(tempuri + "xmlIn").Value));
    var reply = new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap),
        new XElement(soap + "Body", new XElement(tempuri + (operation + "Response"),
            new XElement(tempuri + (operation + "Result"), esport.ToString(SaveOptions.DisableFormatting)))));
    context.Response.ContentType = "text/xml; charset=utf-8";
    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(reply.ToString(SaveOptions.DisableFormatting)));
    context.Response.Close();
}

XElement Answer(string operation, XElement request)
{
    if ((string)request.Element("ALIAS") != (string)data.Attribute("ALIAS"))
        return Error("Alias desconhecido");
    var input = request.Element("INPARAM");
    switch (operation)
    {
        case "SelectCentros":
            return Rows(data.Elements("CENTER"));
        case "SelectReaders":
            return Rows(data.Elements("READER").Where(r => (string)r.Attribute("MODEL") == (string)input.Element("READERMODEL")));
        case "SelectProjectEvents":
            return Rows(data.Elements("EVENT"));
        case "SelectPresenceList":
            return Rows(presences);
        case "SelectAccessControl":
            var id = input.Element("ID");
            var person = data.Elements("PERSON").FirstOrDefault(p => (string)p.Attribute("IDENTIFIER") == (string)id.Element("IDENTIFIER"));
            if (person == null)
                return Error("Identificador desconhecido");
            if (!((string)person.Attribute("EVENTS")).Split(' ').Contains((string)id.Element("PROJECT")))
                return Error("Sem acesso a este evento");
            if (!data.Elements("READER").Any(r => (string)r.Attribute("DIS_ID") == (string)id.Element("DISID")))
                return Error("Leitor desconhecido");
            var presence = new XElement("PRESENCE", person.Attribute("IDENTIFIER"), person.Attribute("NAME"),
                new XAttribute("DATE", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            presences.Add(presence);
            return Rows([presence]);
        default:
            return Error("Operação desconhecida: " + operation);
    }
}

// Each row holds the item's attributes as elements, less those that only the stand-in reads.
XElement Rows(IEnumerable<XElement> items) => new("ESPORT", new XElement("OUTPARAM", items.Select(item => new XElement("ROW",
    item.Attributes().Where(a => a.Name != "MODEL" && a.Name != "EVENTS").Select(a => new XElement(a.Name, a.Value))))));

XElement Error(string text) => new("ESPORT", new XElement("ERROR", text));
