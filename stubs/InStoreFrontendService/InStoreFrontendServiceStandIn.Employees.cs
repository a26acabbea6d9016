// Stand-in for the In-Store Frontend Service's (ISFS) employee credential calls (119), beside
// InStoreFrontendServiceStandIn: for the employees of the snapshot it holds (EmployeeSnapshot's
// Employees, by Id) it keeps each PIN (PUT employees/{id}/changePin: Pin, PinSalt), card number
// (PUT employees/{id}/changeCardNumber?cardNumber=) and fingerprint (POST
// employees/{id}/changeFingerprint: ConsentDate, Fingerprint) posted, 404 for an unknown employee,
// and each employee sync status posted (PUT employees/syncStatus).
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace Stubs.InStoreFrontendService
{
    public partial class InStoreFrontendServiceStandIn
    {
        /// <summary>
        /// Each credential change taken: the employee's id, the call (changePin, changeCardNumber,
        /// changeFingerprint) and what it posted (the card number as CardNumber), in order.
        /// </summary>
        public ConcurrentQueue<KeyValuePair<int, JObject>> EmployeeCredentialChanges { get; } = new ConcurrentQueue<KeyValuePair<int, JObject>>();

        /// <summary>Each employee sync status posted, in order.</summary>
        public ConcurrentQueue<JObject> EmployeeSyncStatuses { get; } = new ConcurrentQueue<JObject>();

        /// <summary>
        /// The status of an employee request, or 0 where the resource is none of them.
        /// </summary>
        private int HandleEmployees(HttpListenerRequest request, string resource, string body, ref string message)
        {
            var change = Regex.Match(resource, @"^employees/(\d+)/(changePin|changeCardNumber|changeFingerprint)$");
            if (change.Success && (request.HttpMethod == "PUT" || request.HttpMethod == "POST"))
            {
                var employeeId = int.Parse(change.Groups[1].Value);
                if (!(EmployeeSnapshot["Employees"] is JArray employees) || !employees.Any(i => (int?)i["Id"] == employeeId))
                {
                    message = "Employee not found.";
                    return 404;
                }

                var changed = string.IsNullOrEmpty(body) ? new JObject() : JObject.Parse(body);
                changed["Call"] = change.Groups[2].Value;
                if (request.QueryString["cardNumber"] != null)
                {
                    changed["CardNumber"] = request.QueryString["cardNumber"];
                }

                EmployeeCredentialChanges.Enqueue(new KeyValuePair<int, JObject>(employeeId, changed));
                return 200;
            }

            if (resource == "employees/syncStatus" && request.HttpMethod == "PUT")
            {
                EmployeeSyncStatuses.Enqueue(JObject.Parse(body));
                return 200;
            }

            return 0;
        }
    }
}
