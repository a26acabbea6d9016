using System;
using System.IO;
using System.Xml;
using IxriNor.Constant;

namespace IxriNor
{
    /// <summary>
    /// The simulator's day file of completed transactions (IxriNor_TransactionDetails_yyyyMMdd.xml
    /// beside the program): &lt;Transactions&gt; with one &lt;Transaction&gt; holding each TransResponse,
    /// so voids, returns and reversals find their original.
    /// </summary>
    public class XMLTransactionResponse
    {
        private readonly Logging logger;

        public XMLTransactionResponse(Logging logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Today's file, created with an empty &lt;Transactions&gt; root when missing; its path.
        /// </summary>
        public string CreateXMLTransactionsStorageFile()
        {
            string fileName = "IxriNor" + XMLTransactionResponseConst.fileNameDelimiter + "TransactionDetails" + XMLTransactionResponseConst.fileNameDelimiter + DateTime.Now.ToString(XMLTransactionResponseConst.dateFormat) + ".xml";
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            if (!File.Exists(path))
                File.WriteAllText(path, "<Transactions></Transactions>");
            return path;
        }

        public void WriteXMLResponseTransaction(string xmlFilePath, string responseXml)
        {
            var doc = Load(xmlFilePath);
            var transaction = doc.CreateElement("Transaction");
            var response = new XmlDocument();
            response.LoadXml(responseXml);
            transaction.AppendChild(doc.ImportNode(response.DocumentElement, true));
            doc.DocumentElement.AppendChild(transaction);
            doc.Save(xmlFilePath);
            logger.LogInformation("Transaction stored in " + xmlFilePath);
        }

        /// <summary>
        /// The stored TransResponse of a transaction identifier, else of a ticket number; null
        /// when there is none.
        /// </summary>
        public XmlNode SelectTransactionNode(string xmlFilePath, string transactionIdentifier, string ticketNumber)
        {
            var doc = Load(xmlFilePath);
            XmlNode node = string.IsNullOrEmpty(transactionIdentifier) ? null
                : doc.SelectSingleNode(XMLResponseXPath.transactionIdentifier + Quote(transactionIdentifier) + "]");
            if (node == null && !string.IsNullOrEmpty(ticketNumber))
                node = doc.SelectSingleNode("/Transactions/Transaction/TransResponse[GaldeNoTicketNum = " + Quote(ticketNumber) + "]");
            return node;
        }

        public void RemoveTransactionNode(string xmlFilePath, string transactionIdentifier)
        {
            if (string.IsNullOrEmpty(transactionIdentifier))
                return;
            var doc = Load(xmlFilePath);
            var node = doc.SelectSingleNode(XMLResponseXPath.transactionsNodeIdentifier + Quote(transactionIdentifier) + "]");
            if (node != null)
            {
                node.ParentNode.RemoveChild(node);
                doc.Save(xmlFilePath);
            }
        }

        private static XmlDocument Load(string xmlFilePath)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.Load(xmlFilePath);
            return doc;
        }

        private static string Quote(string value)
        {
            return value.Contains("'") ? "\"" + value + "\"" : "'" + value + "'";
        }
    }
}
