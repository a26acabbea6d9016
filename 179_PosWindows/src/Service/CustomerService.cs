using System;
using System.Collections.Concurrent;
using System.Linq;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Looks customers up through the register's client interface, keeping those found (or added
    /// by the caller) in a cache for later lookups.
    /// </summary>
    public static class CustomerService
    {
        private static readonly ConcurrentDictionary<Guid, Customer> Cache = new ConcurrentDictionary<Guid, Customer>();

        public static void AddToCache(Customer customer)
        {
            Cache[customer.Id] = customer;
        }

        /// <summary>
        /// Returns the cached customer when <paramref name="useCache"/> is set and one is held;
        /// otherwise asks the server (null when offline or not found).
        /// </summary>
        public static Customer GetById(Guid customerId, bool useCache, bool wrapServerExceptions = true)
        {
            if (useCache && Cache.TryGetValue(customerId, out Customer cached))
            {
                return cached;
            }

            Customer customer = PosWindowsClient.ClientInterface.GetCustomerById(customerId, wrapServerExceptions);

            if (customer != null)
            {
                AddToCache(customer);
            }

            return customer;
        }

        /// <summary>
        /// The customer holding the account number: a cached one unless <paramref name="forceCentral"/>
        /// is set, else the server's (null when offline or not found).
        /// </summary>
        public static Customer GetByAccountNumber(string accountNumber, bool forceCentral)
        {
            if (!forceCentral)
            {
                var cached = Cache.Values.FirstOrDefault(c => !string.IsNullOrEmpty(accountNumber) && c.AccountNumber == accountNumber);
                if (cached != null)
                {
                    return cached;
                }
            }

            Customer customer = PosWindowsClient.ClientInterface.GetCustomerByAccountNumber(accountNumber);

            if (customer != null)
            {
                AddToCache(customer);
            }

            return customer;
        }
    }
}
