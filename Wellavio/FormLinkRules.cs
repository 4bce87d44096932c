/*
 * Declares rule types derived from LinkRule that carry public settings fields and have no behavior
 * beyond disposal. Every Dispose override here passes its disposing flag straight to base.Dispose
 * through an empty try/finally, so all cleanup lives in LinkRule. Only tunemimeRule has a
 * constructor; the other rules are filled by assigning fields after construction.
 * mimeReplacementrRuleHelper stands apart, pairing a find string with a ResponseContentType, and
 * is not a LinkRule.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.ServiceModel.Syndication;
using System.Web;
using System.Web.Script.Serialization;
using System.Management;
using System.Net.Sockets;
namespace Wellavio{
	internal class tunemimeRule : LinkRule {
		
		public string mime;
		public string @action;
		public string pattern;

		/// <summary>
		/// Stores the three strings exactly as passed, with no null or format checks.
		/// </summary>
		public tunemimeRule (string mime, string @action, string pattern) {
			try {
				this.mime = mime;
				this.@action = @action;
				this.pattern = pattern;
			} 
			catch {
				// If anything in the try throws, base disposal runs before the rethrow, so a
				// half-built rule still releases what LinkRule holds.
				base.Dispose(true);
				throw;
			}
		}

		/// <summary>
		/// The try block is empty, so the finally only ensures the base call: true leads to
		/// base.Dispose(true) and false to base.Dispose(false).
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (disposing) {
				try {
				} finally {
					base.Dispose(true);
				}
			} else {
				try {
				} finally {
					base.Dispose(false);
				}
			}
		}
	}

	/// <summary>
	/// Has no disposal and no constructor, so both fields stay null until assigned.
	/// </summary>
	internal class mimeReplacementrRuleHelper {
		
		public string find;
		public ResponseContentType replace;
	}

	internal class jsonpostRule : LinkRule {
		
		public string @action;
		public string paths;
		/// <summary>
		/// followup starts as an empty string and search as an empty list, so a freshly built rule
		/// has non-null values for both.
		/// </summary>
		public string followup = "";
		public List<string> search = new List<string> {  };

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (disposing) {
				try {
				} finally {
					base.Dispose(true);
				}
			} else {
				try {
				} finally {
					base.Dispose(false);
				}
			}
		}
	}

	internal class noImageFilterServerRule : LinkRule {
		
		public bool referer;

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (disposing) {
				try {
				} finally {
					base.Dispose(true);
				}
			} else {
				try {
				} finally {
					base.Dispose(false);
				}
			}
		}
	}

	internal class urlSupportImageTypeRule : LinkRule {
		
		public List<string> types;
		public bool enabled;

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (disposing) {
				try {
				} finally {
					base.Dispose(true);
				}
			} else {
				try {
				} finally {
					base.Dispose(false);
				}
			}
		}
	}

	internal class blockingMarkRule : LinkRule {
		
		public bool active;

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (disposing) {
				try {
				} finally {
					base.Dispose(true);
				}
			} else {
				try {
				} finally {
					base.Dispose(false);
				}
			}
		}
	}

	internal class wordFilteringRule : LinkRule {
		
		public bool pageFiltering;
		public bool addressFiltering;

		/// <summary>
		/// dictionary and limitWordsCount are plain ints that stay 0 unless assigned.
		/// </summary>
		public int dictionary;

		public int limitWordsCount;

		public string breaks;

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (disposing) {
				try {
				} finally {
					base.Dispose(true);
				}
			} else {
				try {
				} finally {
					base.Dispose(false);
				}
			}
		}
	}

	internal class ignorewordFilteringRule : LinkRule {
		
		public bool pageFiltering;
		public bool addressFiltering;

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (disposing) {
				try {
				} finally {
					base.Dispose(true);
				}
			} else {
				try {
				} finally {
					base.Dispose(false);
				}
			}
		}
	}
}
