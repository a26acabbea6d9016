/*
 * Turns a numeric gift card host response code into descriptive text by looking it up in a fixed
 * table of codes 1 to 57. Codes below 1 and codes missing from the table give an empty string.
 * Several table entries are themselves empty strings, so those codes give an empty result too.
 * BaseValueLinkResponse creates one mapper per response and appends the result to its receipt
 * message after " : ".
 */
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    public class ValueLinkGiftPaymentDeviceResponseCodeMapper : IGiftResponseCodeToDescriptionMapper
    {
        /// <summary>
        /// Code 5 gives "Expired Card", code 13 or 24 gives "" from the table, and code 58 gives ""
        /// because it is absent; each lookup searches the table twice, first with ContainsKey and
        /// then with the indexer.
        /// </summary>
        public string GetGiftCardResponseDescriptionByCode(short code)
        {
            // Zero and negative codes, including the 0 that a failed parse in the response leaves
            // behind, return before any lookup.
            if (code < 1)
            {
                return string.Empty;
            }
            
            return !_valueLinkGiftResponseCodeToDescription.ContainsKey(code) ? string.Empty : _valueLinkGiftResponseCodeToDescription[code];
        }

        /// <summary>
        /// Built by an instance field initializer, so each mapper fills its own table before its
        /// constructor body runs. Keys are short to match the code type. Codes 51, 52 and 53 share
        /// one text, and the entries for 13, 14, 24 and 25 are empty strings.
        /// </summary>
        private Dictionary<short, string> _valueLinkGiftResponseCodeToDescription = new Dictionary<short, string>()
        {
            { 1 , "Insufficient funds"                          },
            { 2 , "Account closed"                              },
            { 3 , "Unknown account"                             },
            { 4 , "Inactive account"                            },
            { 5 , "Expired Card"                                },
            { 6 , "Invalid transaction code"                    },
            { 7 , "Invalid merchant"                            },
            { 8 , "Already active"                              },
            { 9 , "System error – Call help desk"               },
            { 10, "Lost/Stolen card – Call help desk"           },
            { 11, "Not lost or stolen"                          },
            { 12, "Invalid transaction format"                  },
            { 13, ""                                            },
            { 14, ""                                            },
            { 15, "Bad mag stripe"                              },
            { 16, "Incorrect location"                          },
            { 17, "Max balance exceeded"                        },
            { 18, "Invalid amount"                              },
            { 19, "Invalid clerk"                               },
            { 20, "Invalid password"                            },
            { 21, "Invalid new password"                        },
            { 22, "Exceeded account reload"                     },
            { 23, "Password retry exceeded"                     },
            { 24, ""                                            },
            { 25, ""                                            },
            { 26, "Incorrect version or format"                 },
            { 27, "Request not permitted by account"            },
            { 28, "Request not permitted by location"           },
            { 29, "Bad reply date"                              },
            { 30, "Bad checksum"                                },
            { 31, "Balance not available"                       },
            { 32, "Account locked"                              },
            { 33, "No previous transaction"                     },
            { 34, "Already reversed"                            },
            { 35, "Generic denial"                              },
            { 36, "Bad authorization code"                      },
            { 37, "Too many transactions requested"             },
            { 38, "No transactions available"                   },
            { 39, "Transaction history not available"           },
            { 40, "New password required"                       },
            { 41, "Invalid status change"                       },
            { 42, "Void if activation after activity"           },
            { 43, "No phone service"                            },
            { 44, "Internet access disabled"                    },
            { 45, "Bad EAN"                                     },
            { 46, "Bad merchant key"                            },
            { 47, "Promotions for internet failed"              },
            { 48, "Invalid transaction source"                  },
            { 49, "Account already linked"                      },
            { 50, "Account not in inactive state"               },
            { 51, "Call Interactive Internet Processing"        },
            { 52, "Call Interactive Internet Processing"        },
            { 53, "Call Interactive Internet Processing"        },
            { 54, "International flag not set"                  },
            { 55, "Invalid currency"                            },
            { 56, "Request not international"                   },
            { 57, "Currency conversion error"                   }
        };
    }
}
