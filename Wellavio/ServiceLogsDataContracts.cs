/*
 * Defines the serializable request and response shapes for reading and deleting logs. A request
 * defaults to the test database, with no user and no timestamp. A single log response carries one
 * log's user, time and text, and the plural response wraps a list of them under one success flag
 * and error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;


namespace Wellavio
{
    [DataContract]
    public class ServiceGetLogsRequest
    {
        [DataMember]
        public Boolean TestDB;

        //since we might want to call this with a different userID from who we are.
        [DataMember]
        public int? UserID;
        //because I want to return ALL logs if timestamp==null
        [DataMember]
        public DateTime? TimeStamp;

        public ServiceGetLogsRequest()
        {
            // Requests target the test database unless the caller sets TestDB to false.
            TestDB = true;
            UserID = null;
            TimeStamp = null;
        }
    }

    [DataContract]
    public class ServiceGetLogResponse
    {
        [DataMember]
        public Boolean Success;
        [DataMember]
        public string ErrorDescription;
        [DataMember]
        public int? UserID;
        [DataMember]
        public DateTime? TimeStamp;
        [DataMember]
        public string LogContents;

        /// <summary>
        /// Unlike the request, UserID defaults to 0 and TimeStamp to DateTime.MinValue, so a
        /// response built here carries no nulls unless the sender sets them.
        /// </summary>
        public ServiceGetLogResponse()
        {
            Success = true;
            ErrorDescription = "";
            UserID = 0;
            TimeStamp = DateTime.MinValue;
            LogContents = "";
        }


    }

    [DataContract]
    public class ServiceGetLogsResponse
    {
        [DataMember]
        public Boolean Success;
        [DataMember]
        public string ErrorDescription;
        [DataMember]
        public List<ServiceGetLogResponse> Logs;

        public ServiceGetLogsResponse()
        {
            Success = true;
            ErrorDescription = "";
            // Logs starts as an empty list, so a successful response with no logs carries an empty
            // list rather than null.
            Logs = new List<ServiceGetLogResponse>();
        }
    }


    [DataContract]
    public class ServiceDeleteLogsRequest
    {
        [DataMember]
        public Boolean TestDB;

        [DataMember]
        public int? UserID;

        [DataMember]
        public DateTime? TimeStamp;

        /// <summary>
        /// Same defaults as the get request: the test database, and null user and timestamp unless
        /// the caller sets them.
        /// </summary>
        public ServiceDeleteLogsRequest()
        {
            TestDB = true;
            UserID = null;
            TimeStamp = null;
        }
    }
}
