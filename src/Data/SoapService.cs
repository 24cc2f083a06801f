/*
 * Wraps each ESPORT request string in a SOAP 1.1 envelope, posts it with WebClient and turns the
 * reply's ESPORT rows into a list of model objects. The four Refresh methods differ only in the
 * operation name and the request text taken from Constants. CheckAccessControl fills the request's
 * INPARAM/ID first. The reader id is instance state set by UpdateConfig or SetReaderId, while the
 * endpoint sits in the static Constants.EsportCAWWebServiceUrl and so is shared by every instance.
 * An ERROR element in any reply becomes a thrown Exception carrying its text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using CawTab.Models;

namespace CawTab.Data
{
	/// <summary>
	/// Client of the CAW web service: each call posts one SOAP 1.1 request and reads the ESPORT
	/// reply that the operation's result holds.
	/// </summary>
	public class SoapService : ISoapService
	{
        static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace tempuri = "http://tempuri.org/";

        /// <summary>
        /// Sent as DISID by CheckAccessControl. It is null until UpdateConfig or SetReaderId runs,
        /// and a null value is sent as empty text.
        /// </summary>
        string readerId;

        public List<Reader> RefreshReadersAsync()
        {
            return Call<Reader>("SelectReaders", Constants.selectReaders);
        }

        public List<Center> RefreshCentersAsync()
        {
            return Call<Center>("SelectCentros", Constants.selectCentros);
        }

        public List<ProjectEvent> RefreshProjectEventsAsync()
        {
            return Call<ProjectEvent>("SelectProjectEvents", Constants.selectProjectEvents);
        }

        public List<Presence> RefreshPresenceAsync()
        {
            return Call<Presence>("SelectPresenceList", Constants.selectPresenceList);
        }

        /// <summary>
        /// A refused access arrives as the ERROR's exception.
        /// </summary>
        public void CheckAccessControl(ProjectEvent projectEvent)
        {
            // The request text must hold INPARAM/ID, or Element returns null and the next lines
            // throw NullReferenceException.
            var request = XElement.Parse(Constants.selectAccessControl);
            var id = request.Element("INPARAM").Element("ID");
            id.SetElementValue("IDENTIFIER", projectEvent.identifier ?? "");
            id.SetElementValue("DISID", readerId ?? "");
            id.SetElementValue("PROJECT", projectEvent.pro_id ?? "");
            id.SetElementValue("RETURN_FOTO", "False");
            // The returned rows are discarded: only the absence of ERROR counts, so a refusal
            // reaches the caller as the Exception thrown by Call.
            Call<Presence>("SelectAccessControl", request.ToString(SaveOptions.DisableFormatting));
        }

        public void UpdateConfig(AppConfig localConfig)
        {
            // Because this is static, every SoapService posts to this endpoint afterwards. A null
            // or empty value makes Call fall back to Constants.SoapUrl.
            Constants.EsportCAWWebServiceUrl = localConfig.EndPoint;
            readerId = localConfig.ID;
        }

        public void SetReaderId(String id)
        {
            readerId = id;
        }

        List<T> Call<T>(string operation, string request) where T : new()
        {
            // The request goes in as the text of xmlIn, so XElement escapes its angle brackets and
            // the ESPORT XML travels as a string.
            var envelope = new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap),
                new XElement(soap + "Body", new XElement(tempuri + operation, new XElement(tempuri + "xmlIn", request))));
            string reply;
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                client.Headers["SOAPAction"] = "\"http://tempuri.org/" + operation + "\"";
                var url = string.IsNullOrEmpty(Constants.EsportCAWWebServiceUrl) ? Constants.SoapUrl : Constants.EsportCAWWebServiceUrl;
                reply = client.UploadString(url, envelope.ToString(SaveOptions.DisableFormatting));
            }

            // The operation's Result element holds the ESPORT reply as text, which is parsed a
            // second time. Single throws if the reply holds none or several of these elements, for
            // example on a SOAP fault.
            var esport = XElement.Parse(XDocument.Parse(reply).Descendants(tempuri + (operation + "Result")).Single().Value);
            var error = esport.Element("ERROR");
            if (error != null)
            {
                throw new Exception(error.Value);
            }

            return esport.Elements("OUTPARAM").Elements("ROW").Select(row =>
            {
                var item = new T();
                foreach (var field in row.Elements())
                {
                    // Each child of a ROW sets the public property of T with the same name,
                    // matching case; unknown names are skipped. SetValue receives a string, so a
                    // property of another type would throw.
                    typeof(T).GetProperty(field.Name.LocalName)?.SetValue(item, field.Value);
                }
                return item;
            }).ToList();
        }
	}
}
