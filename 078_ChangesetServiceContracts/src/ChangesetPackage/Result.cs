using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;

namespace ChangesetService.Contracts.ChangesetPackage
{
    /// <summary>
    /// Generic result object
    /// </summary>
    public class Result
    {
        public ReadOnlyCollection<string> Errors
        {
            // Returns a snapshot; adding to the returned collection does not change the result.
            get => new ReadOnlyCollection<string>(ErrorsBag.ToList());
            // Setting replaces the bag; passing null throws.
            set => ErrorsBag = new ConcurrentBag<string>(value);
        }

        public ReadOnlyCollection<string> Warnings
        {
            get => new ReadOnlyCollection<string>(WarningsBag.ToList());
            set => WarningsBag = new ConcurrentBag<string>(value);
        }

        public HttpStatusCode Code { get; set; }

        /// <summary>
        /// Success only if no errors exist and the code is OK or Accepted
        /// </summary>
        public ResultStatus Status
        {
            get
            {
                // Non-short-circuit '&'; Success requires no errors and a code of OK or Accepted.
                // For example, NoContent with no errors is still reported as Failure.
                return ErrorsBag.Count == 0 & (Code == HttpStatusCode.Accepted || Code == HttpStatusCode.OK) ? ResultStatus.Success : ResultStatus.Failure;
            }
        }

        public Guid? PackageId { get; set; }

        public string AuthorizationToken { get; set; }
        private ConcurrentBag<string> WarningsBag = new ConcurrentBag<string>();

        private ConcurrentBag<string> ErrorsBag = new ConcurrentBag<string>();

        /// <summary>
        /// Default creator for success with HttpStatusCode.OK
        /// </summary>
        public Result()
        {
            Code = HttpStatusCode.OK;
        }

        /// <summary>
        /// Creates a result with default status code for errors
        /// </summary>
        public Result(ResultStatus status)
        {
            // Any non-Success status maps to BadRequest.
            Code = status == ResultStatus.Success ? HttpStatusCode.OK : HttpStatusCode.BadRequest;
        }

        /// <summary>
        /// Creates a result with custom result code and sets first error to errorMsg, if it exists
        /// </summary>
        public Result(HttpStatusCode code, string error = null)
        {
            Code = code;

            // A null or empty error is skipped, so the result can still report Success.
            if (!string.IsNullOrEmpty(error))
            {
                AddError(error);
            }
        }

        /// <param name="authToken">Authorization token for bypassing audits</param>
        public Result(HttpStatusCode code, List<string> errors, List<string> warnings, string authToken = null)
        {
            Code = code;

            // Null lists become empty bags, so the getters never see null.
            ErrorsBag = new ConcurrentBag<string>(errors ?? new List<string>());
            WarningsBag = new ConcurrentBag<string>(warnings ?? new List<string>());
            AuthorizationToken = authToken;
        }

        /// <summary>
        /// Clearing swaps in a new bag, leaving earlier snapshots unaffected.
        /// </summary>
        public void ClearErrors() { ErrorsBag = new ConcurrentBag<string>(); }

        public void ClearWarnings() { WarningsBag = new ConcurrentBag<string>(); }

        public void AddError(string error) { ErrorsBag.Add(error); }

        public void AddErrors(List<string> errors)
        {
            // A null list is ignored.
            errors?.ForEach(e => ErrorsBag.Add(e));
        }

        public void AddWarning(string warning) { WarningsBag.Add(warning); }

        public void AddWarnings(List<string> warnings)
        {
            warnings?.ForEach(w => WarningsBag.Add(w));
        }
    }
}
