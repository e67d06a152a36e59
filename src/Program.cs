/*
 * Starts one WCF ServiceHost per edit contract, prints each endpoint's name and address, and then
 * blocks the main thread forever. The hosts share one custom binding, SOAP 1.1 text in UTF-8 over
 * HTTP, and one base address read from App.config. Open returns the hosts in a fixed order, with
 * CodeSystem first.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;

namespace MinoTia.EVS.CTSEdit
{
    /** The start: hosts each contract until the process is stopped */
    public static class Program
    {
        public static void Main()
        {
            // Open has already opened every host before the loop prints.
            foreach (var host in Open())
                foreach (var endpoint in host.Description.Endpoints) Console.WriteLine(endpoint.Name + ": " + endpoint.Address);
            // Blocks forever so the opened hosts keep serving until the process is stopped.
            Thread.Sleep(Timeout.Infinite);
        }

        /** SOAP 1.1 with WS-Addressing August 2004 (the contracts' fault action) over HTTP */
        public static Binding Binding()
        {
            return new CustomBinding(new TextMessageEncodingBindingElement(MessageVersion.Soap11WSAddressingAugust2004, Encoding.UTF8), new HttpTransportBindingElement());
        }

        /** One ServiceHost a contract, at baseAddress (App.config) followed by the endpoint name */
        public static List<ServiceHost> Open()
        {
            // If the key is missing the value is null and the Uri constructor throws, so no host
            // is opened.
            var baseAddress = new Uri(ConfigurationManager.AppSettings["baseAddress"]);
            var hosts = new List<ServiceHost>();
            // The order of this list is the order the caller sees; the code system host is element
            // 0.
            hosts.Add(Open(baseAddress, typeof(CTSEditCodeSytem), typeof(ICTSEditCodeSytem), "CodeSystem"));
            hosts.Add(Open(baseAddress, typeof(CTSEditAssociation), typeof(ICTSEditAssociation), "Association"));
            hosts.Add(Open(baseAddress, typeof(CTSEditConcept), typeof(ICTSEditConcept), "Concept"));
            hosts.Add(Open(baseAddress, typeof(CTSMapping), typeof(ICTSMapping), "Mapping"));
            hosts.Add(Open(baseAddress, typeof(EditValueSet), typeof(IEditValueSet), "ValueSet"));
            hosts.Add(Open(baseAddress, typeof(EditVocabularyDomain), typeof(IEditVocabularyDomain), "VocabularyDomain"));
            return hosts;
        }

        private static ServiceHost Open(Uri baseAddress, Type service, Type contract, string name)
        {
            var host = new ServiceHost(service, new Uri(baseAddress, name));
            // An empty endpoint address places the endpoint at the host's own address. The
            // endpoint's Name is what Main prints.
            host.AddServiceEndpoint(contract, Binding(), "").Name = name;
            host.Open();
            return host;
        }
    }
}
