/*
 * Implements the kitchen server contract by turning each call into calls on ZenmerexEvmevex,
 * mostly by filling a CheckEx or ItemEx and passing it by ref. Initialize must come first, because
 * it sets the address and port, opens the network and creates the HTTP handler that NewOrder and
 * NewCourse rely on. Those two methods also parse the futureOrderInfo JSON and start a background
 * task. After a pause, that task sends PATCH requests carrying the pager id and, when a pickup
 * time is present, the remaining details. The item calls differ only in whether they add or modify
 * a line, in its type and in its parent number.
 */
namespace Syrator.Hardware.Kitchen.External
{
    using Syrator.Hardware.External;
    using Syrator.Hardware.External.Handlers;
    using Syrator.Hardware.External.Models;
    using Hardware.Kitchen.Interfaces.External;
    using Microsoft.Extensions.Logging;
    using Newtonsoft.Json;
    using TorlaRix;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Adapter from the ExternalKitchenServer calls to the TorlaRix API, plus delayed HTTP
    /// PATCH calls that carry pager and pickup details for each new check or course.
    /// </summary>
    public class ZENMEREXKitchen : ExternalKitchenServer
    {
        /// <summary>
        /// Null until Initialize runs; the delayed task in SendOrderUpdates dereferences it, so
        /// NewOrder or NewCourse called before Initialize fails inside that task rather than in the
        /// caller.
        /// </summary>
        private IDirectHTTPHandler _directHTTPHandler;
        private string _ipAddress = string.Empty;
        private ILogger _logger;
        private ushort _port;
        /// <summary>
        /// Set only when InitializeNetwork returns 0.
        /// </summary>
        private bool _isInitialized = false;

        public ZENMEREXKitchen(ILogger logger)
        {
            this._logger = logger;
        }

        /// <summary>
        /// The settings object must be a ZENMEREXKitchenSettings, because the cast throws
        /// InvalidCastException for any other subtype. A missing port becomes 0 through
        /// GetValueOrDefault.
        /// </summary>
        public override void Initialize(ExternalKitchenSettings settings)
        {
            var zenmerexSettings = (ZENMEREXKitchenSettings)settings;
            _ipAddress = zenmerexSettings.IPAddress;
            _port = (ushort)zenmerexSettings.IPPort.GetValueOrDefault();

            // A nonzero result leaves _isInitialized false, but the method still goes on to build
            // the HTTP handler below.
            if (0 == ZenmerexEvmevex.InitializeNetwork(_ipAddress, 0x8300, _port))
            {
                this._isInitialized = true;
            }

            // Created with the same address and port as the network link, so the PATCH requests go
            // to the same host.
            _directHTTPHandler = new DirectHTTPHandler(_ipAddress, _port, this._logger);
        }
        
        public override bool IsInitialized()
        {
            return this._isInitialized;
        }

        protected void LogDiagnostic(string message)
        {

        }

        public override void CancelOrder(int orderId)
        {
            ZenmerexEvmevex.CancelCheck(orderId);
        }

        public override void RemoveCheck(int orderId)
        {
            ZenmerexEvmevex.RemoveCheck(orderId);
        }

        public override void CloseOrder(int orderId, decimal subtotal, decimal tax, decimal total, decimal tender, decimal change)
        {
            // Each decimal amount becomes a float, which keeps about seven significant digits; for
            // example 12.34m is sent as the nearest float, not exactly 12.34.
            ZenmerexEvmevex.TenderCheck(orderId, (float)subtotal, (float)tax, (float)total, (float)tender, (float)change);
        }

        public override void DeleteItem(int orderId, int sendNumber, int orderItemId)
        {
            // Cancels a line identified by order, send and line id; the final argument is always 1
            // here.
            ZenmerexEvmevex.CancelItem(orderId, sendNumber, orderItemId, 1);
        }

        public override void NewCourse(int checkNumber, int terminalId, int destinationId, string destinationName, int employeeId, string employeeName, string orderName, int sendNumber, bool training, string futureOrderInfo)
        {
            // sendNumber becomes CourseNumber, and orderName fills both CustomerName and
            // TableName.
            CheckEx checkEx = new CheckEx
            {
                CheckNumber = checkNumber,
                CourseNumber = sendNumber,
                Terminal = terminalId,
                DestinationId = destinationId,
                DestinationName = destinationName,
                ServerId = employeeId,
                ServerName = employeeName,
                CustomerName = orderName,
                TableName = orderName,
                Training = training,
            };
            // The course reaches the kitchen system before the JSON is read, so a bad
            // futureOrderInfo throws only after the course already exists there.
            ZenmerexEvmevex.NewCourseEx(ref checkEx);

            // A JSON literal null gives a null futureOrder, and a missing or non-numeric Comment
            // makes long.Parse throw; nothing here catches either case.
            var futureOrder = JsonConvert.DeserializeObject<FutureOrderInfo>(futureOrderInfo);
            SendOrderUpdates(checkNumber, long.Parse(futureOrder.Comment), futureOrder);
        }

        public override void NewOrder(int checkNumber, int terminalId, int destinationId, string destinationName, int employeeId, string employeeName, string orderName, int sendNumber, bool training, string futureOrderInfo)
        {
            // Same mapping as NewCourse; only the call that sends it differs, NewCheckEx instead
            // of NewCourseEx.
            CheckEx checkEx = new CheckEx
            {
                CheckNumber = checkNumber,
                CourseNumber = sendNumber,
                Terminal = terminalId,
                DestinationId = destinationId,
                DestinationName = destinationName,
                ServerId = employeeId,
                ServerName = employeeName,
                CustomerName = orderName,
                TableName = orderName,
                Training = training,
            };
            ZenmerexEvmevex.NewCheckEx(ref checkEx);

            // As in NewCourse, parse failures surface only after the check has already been
            // created.
            var futureOrder = JsonConvert.DeserializeObject<FutureOrderInfo>(futureOrderInfo);
            SendOrderUpdates(checkNumber, long.Parse(futureOrder.Comment), futureOrder);
        }

        /// <summary>
        /// Builds both request bodies and paths on the calling thread, then hands them to a
        /// background task, so the caller returns at once; checkInfo is the caller's deserialized
        /// object and is changed here.
        /// </summary>
        private void SendOrderUpdates(int shortOrderId, long orderId, FutureOrderInfo checkInfo)
        {
            // The interpolation yields "Site/1/Pos/Checks/{checkNumber}/Courses", and Replace
            // fills in the id; a shortOrderId of 42 gives "Site/1/Pos/Checks/42/Courses".
            var coursesEndpoint = $"Site/{1}/Pos/Checks/{"{checkNumber}"}/Courses".Replace("{checkNumber}", shortOrderId.ToString());
            // The courses body carries only the numeric order id, returned as Comment, and the
            // pager id; other properties are left unset.
            var coursesInfo = new FutureOrderInfo
            {
                Comment = orderId.ToString(),
                PagerID = checkInfo.PagerID
            };
            var coursesInfoMessage = JsonConvert.SerializeObject(coursesInfo);

            var checkEndpoint = $"Site/{1}/Pos/Checks/{"{checkNumber}"}".Replace("{checkNumber}", shortOrderId.ToString());
            // Comment and PagerID are cleared before serializing, so they go only in the courses
            // body; PickupTime is untouched, so the test inside the task still sees the caller's
            // value.
            checkInfo.Comment = null;
            checkInfo.PagerID = null;
            var checkInfoMessage = JsonConvert.SerializeObject(checkInfo);

            // Runs on the thread pool without being awaited, so exceptions thrown inside never
            // reach the caller.
            Task.Run(() =>
            {
                // Waits 7000 ms before the first request and holds a pool thread for that whole
                // time.
                Thread.Sleep(7000);
                var threadId = Thread.CurrentThread.ManagedThreadId;

                this._logger.LogInformation($"ZENMEREX - ThreadID: {threadId} Courses Call Request:\nEndpoint: {coursesEndpoint} \n{coursesInfoMessage}");
                // The courses PATCH is sent for every new check or course; the response line is
                // logged once the call returns.
                this._directHTTPHandler.SendDirectRequest(coursesInfoMessage, coursesEndpoint, "PATCH");
                this._logger.LogInformation($"ZENMEREX - ThreadID: {threadId} Courses Call Response:\nSuccess");

                // The check PATCH is sent only when a pickup time was supplied, and always after
                // the courses request.
                if (checkInfo.PickupTime != null)
                {
                    this._logger.LogInformation($"ZENMEREX - ThreadID: {threadId} Check Call Request:\nEndpoint: {checkEndpoint} \n{checkInfoMessage}");
                    this._directHTTPHandler.SendDirectRequest(checkInfoMessage, checkEndpoint, "PATCH");
                    this._logger.LogInformation($"ZENMEREX - ThreadID: {threadId} Check Call Response:\nSuccess");
                }
            });
        }

        public override void OrderChildComboItem(int orderId, int sendNumber, int orderItemModiferId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort)
        {
            // Combo children go in as food items with parentId as their parent line, quantity 1
            // and sort as priority; the revenue center maps to Category and the video group to
            // Department.
            ItemEx item = new ItemEx
            {
                Category = revenueCenterId,
                Department = videoGroupId,
                Description = description,
                ItemId = itemId,
                ItemNumber = orderItemModiferId,
                ParentItemNumber = parentId,
                PriorityValue = sort,
                Quantity = 1,
                Seat = seat,
                Type = ItemTypes.FoodItem,
                UnitPrice = (float)price,
            };
            ZenmerexEvmevex.NewItemEx(orderId, sendNumber, ref item);
        }

        public override void ModifiedChildComboItemToOrderItem(int orderId, int sendNumber, int orderItemId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort)
        {
            // Re-sends an existing line through ModifyItemEx with parent 0, so it is reported with
            // no parent.
            ItemEx item = new ItemEx
            {
                Category = revenueCenterId,
                Department = videoGroupId,
                Description = description,
                ItemId = itemId,
                ItemNumber = orderItemId,
                ParentItemNumber = 0,
                PriorityValue = sort,
                Quantity = 1,
                Seat = seat,
                Type = ItemTypes.FoodItem,
                UnitPrice = (float)price,
            };
            ZenmerexEvmevex.ModifyItemEx(orderId, sendNumber, ref item);
        }

        public override void ModifiedOrderItemToChildComboItem(int orderId, int sendNumber, int itemNumber, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort)
        {
            // The reverse of ModifiedChildComboItemToOrderItem: ModifyItemEx with parentId filled
            // in as the parent line.
            ItemEx item = new ItemEx
            {
                Category = revenueCenterId,
                Department = videoGroupId,
                Description = description,
                ItemId = itemId,
                ItemNumber = itemNumber,
                ParentItemNumber = parentId,
                PriorityValue = sort,
                Quantity = 1,
                Seat = seat,
                Type = ItemTypes.FoodItem,
                UnitPrice = (float)price,
            };
            ZenmerexEvmevex.ModifyItemEx(orderId, sendNumber, ref item);
        }

        public override void ModifyItemNote(int orderId, int sendNumber, int orderItemId, int parentId, int itemId, string description, int videoGroupId)
        {
            // Notes are sent as zero-price condiment lines with category, priority and seat all 0.
            ItemEx item = new ItemEx
            {
                Category = 0,
                Department = videoGroupId,
                Description = description,
                ItemId = itemId,
                ItemNumber = orderItemId,
                ParentItemNumber = parentId,
                PriorityValue = 0,
                Quantity = 1,
                Seat = 0,
                Type = ItemTypes.Condiment,
                UnitPrice = 0f
            };
            ZenmerexEvmevex.ModifyItemEx(orderId, sendNumber, ref item);
        }

        public override void OrderParentComboItem(int orderId, int sendNumber, int orderItemModiferId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort)
        {
            // The only call here that uses the ComboItem type; its parent is 0 because it heads
            // the combo.
            ItemEx item = new ItemEx
            {
                Category = revenueCenterId,
                Department = videoGroupId,
                Description = description,
                ItemId = itemId,
                ItemNumber = orderItemModiferId,
                ParentItemNumber = 0,
                PriorityValue = sort,
                Quantity = 1,
                Seat = seat,
                Type = ItemTypes.ComboItem,
                UnitPrice = (float)price,
            };
            ZenmerexEvmevex.NewItemEx(orderId, sendNumber, ref item);
        }

        public override void OrderItem(int orderId, int sendNumber, int orderItemId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort)
        {
            // A plain line: food type, parent 0, quantity 1.
            ItemEx item = new ItemEx
            {
                Category = revenueCenterId,
                Department = videoGroupId,
                Description = description,
                ItemId = itemId,
                ItemNumber = orderItemId,
                ParentItemNumber = 0,
                PriorityValue = sort,
                Quantity = 1,
                Seat = seat,
                Type = ItemTypes.FoodItem,
                UnitPrice = (float)price,
            };
            ZenmerexEvmevex.NewItemEx(orderId, sendNumber, ref item);
        }

        public override void OrderItemModifier(int orderId, int sendNumber, int orderItemModiferId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort)
        {
            // Modifiers use the Condiment type and keep their price, unlike notes, which go at 0.
            ItemEx item = new ItemEx
            {
                Category = revenueCenterId,
                Department = videoGroupId,
                Description = description,
                ItemId = itemId,
                ItemNumber = orderItemModiferId,
                ParentItemNumber = parentId,
                PriorityValue = sort,
                Quantity = 1,
                Seat = seat,
                Type = ItemTypes.Condiment,
                UnitPrice = (float)price,
            };
            ZenmerexEvmevex.NewItemEx(orderId, sendNumber, ref item);
        }

        public override void OrderModifiedItemModifier(int orderId, int sendNumber, int orderItemModiferId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort)
        {
            // Same fields as OrderItemModifier, but sent through ModifyItemEx to change a line
            // already on the check.
            ItemEx item = new ItemEx
            {
                Category = revenueCenterId,
                Department = videoGroupId,
                Description = description,
                ItemId = itemId,
                ItemNumber = orderItemModiferId,
                ParentItemNumber = parentId,
                PriorityValue = sort,
                Quantity = 1,
                Seat = seat,
                Type = ItemTypes.Condiment,
                UnitPrice = (float)price,
            };
            ZenmerexEvmevex.ModifyItemEx(orderId, sendNumber, ref item);
        }

        public override void PerformEndOfDay()
        {
            // Takes no order id and passes straight through.
            ZenmerexEvmevex.PerformEndOfDay();
        }

        public override void Shutdown()
        {
            // Closes the network link opened in Initialize; the HTTP handler is left as it is, and
            // background tasks already started are not stopped here.
            ZenmerexEvmevex.CloseNetwork();
        }

        public override void SetItemNote(int orderId, int sendNumber, int orderItemId, int parentId, int itemId, string description, int videoGroupId)
        {
            // Same fields as ModifyItemNote, but added with NewItemEx instead of modified.
            ItemEx item = new ItemEx
            {
                Category = 0,
                Department = videoGroupId,
                Description = description,
                ItemId = itemId,
                ItemNumber = orderItemId,
                ParentItemNumber = parentId,
                PriorityValue = 0,
                Quantity = 1,
                Seat = 0,
                Type = ItemTypes.Condiment,
                UnitPrice = 0f
            };
            ZenmerexEvmevex.NewItemEx(orderId, sendNumber, ref item);
        }

        public override void SetName(int orderId, string name)
        {
            // The name goes only to the check's table name, whereas NewOrder also set it as the
            // customer name.
            ZenmerexEvmevex.SetCheckTableName(orderId, name);
        }

        public override void SetDestination(int orderId, int destinationId, string destinationName)
        {
            ZenmerexEvmevex.SetCheckDestination(orderId, destinationId, destinationName);
        }

        public override void TotalOrder(int orderId, decimal subtotal, decimal tax, decimal total)
        {
            // Amounts are converted to float, as in CloseOrder.
            ZenmerexEvmevex.TotalCheck(orderId, (float)subtotal, (float)tax, (float)total);
        }
    }
}
