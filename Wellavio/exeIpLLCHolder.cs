/*
 * Keeps a set of IP strings plus one boolean flag, each read and written through its own method.
 * Membership and the flag are separate answers, and nothing here combines them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;
using System.Linq;
using System.ServiceModel.Syndication;
using System.Web;
using System.Web.Script.Serialization;
using Microsoft.Win32;
using System.Management;
using System.Net.Sockets;
using System.Web.Caching;
using System.Runtime;
using System.Timers;
using System.Security.Cryptography.X509Certificates;

namespace Wellavio{
	public class exeIpLLCHolder{
		
		private HashSet<string> ips;
		private bool otherwiseOpen;

		public exeIpLLCHolder (){
			ips = new HashSet<string> {  };
			// The flag stays false until setOtherwiseOpen changes it.
			otherwiseOpen = false;
		}

		public void Add (string newIP) {
			// Adding a duplicate leaves the set unchanged, and matching uses exact ordinal string
			// comparison.
			ips.Add(newIP);
		}

		public void setOtherwiseOpen ([MarshalAs(UnmanagedType.U1)] bool isOpen) {
			otherwiseOpen = isOpen;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool getOtherwiseOpen () {
			return otherwiseOpen;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool Contains (string checkIP) {
			return ips.Contains(checkIP);
		}
	}
}
