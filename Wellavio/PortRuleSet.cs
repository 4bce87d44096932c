/*
 * Holds a set of port numbers and one link rule, and stamps lastUpdated with the local time on
 * every change so readers can tell how recent the settings are.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography;
using System.Collections.Generic;

internal class PortRuleSet
{
    private HashSet<int> ports;
    
    //Link rule
    private Wellavio.LinkRule linkRule;
    
    //Timestamp for when last updated.
    private System.DateTime lastUpdated;
    
    public PortRuleSet()
    {
        ports = new HashSet<int>();
        linkRule = null;
        lastUpdated = System.DateTime.Now;
    }
    
    /// <summary>
    /// Keeps the caller's set object itself, so later changes made through that reference, or
    /// through the set GetPorts returns, show up without touching lastUpdated.
    /// </summary>
    public void SetPorts(HashSet<int> newPorts)
    {
        ports = newPorts;
        lastUpdated = System.DateTime.Now;
    }
    
    /// <summary>
    /// The stamp is renewed even when the port was already present; RemovePort does the same for an
    /// absent port.
    /// </summary>
    public void AddPort(int port) 
    {
        if (!ports.Contains(port)) {
            ports.Add(port);
        }
        lastUpdated = System.DateTime.Now;
    }
    
    public void RemovePort(int port) 
    {
        if (ports.Contains(port)) {
            ports.Remove(port);
        }
        lastUpdated = System.DateTime.Now;
    }
    
    public void SetLinkRule(Wellavio.LinkRule rule) 
    {
        lastUpdated = System.DateTime.Now;
        linkRule = rule;
    }
    
    public Wellavio.LinkRule GetLinkRule() {
        return linkRule;
    }
    
    public HashSet<int> GetPorts() {
        return ports;
    }
    
    public System.DateTime GetLastUpdated() {
        return lastUpdated;
    }
}
