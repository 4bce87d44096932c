using System.Runtime.Serialization;

namespace Wellavio
{
    /// <summary>
    /// Base wire contract of the site rules that the cloud sends (FilterSite).
    /// </summary>
    [DataContract]
    public class UnitedSiteRule
    {
    }

    /// <summary>
    /// Wire contract for one sublink of a FilterSite.
    /// </summary>
    [DataContract]
    public class FilterSublink
    {
    }

    /// <summary>
    /// Wire contract for the user information that the cloud sends with a FilterUser.
    /// </summary>
    [DataContract]
    internal class FilterUserInfoResponse
    {
    }
}
