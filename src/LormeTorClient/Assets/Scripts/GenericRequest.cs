/*
 * Sends a body to an endpoint named at construction. Every constructor ends in CreateRequest,
 * which starts from CreateRequestBase's session token and then appends the given key-value pairs
 * in order.
 */
using Boomlagoon.JSON;
using System.Collections.Generic;
using UnityEngine;

public class GenericRequest : AbstractServiceRequest
{
	protected string serviceName;
	
	public GenericRequest(string service, IEnumerable<Pair<string, JSONValue>> keyValuePairs)
	{
		this.serviceName = service;
		CreateRequest(keyValuePairs);
	}
	
	public GenericRequest(string service) : this(service, null)
	{
	}
	
	public GenericRequest(string service, string key, JSONValue jsonValue)
	{
		this.serviceName = service;
		var valuePairs = new List<Pair<string, JSONValue>>();
		valuePairs.Add(Pair.Of(key, jsonValue));
		CreateRequest(valuePairs);
	}
	
	public override string Url
	{
		// For example, service "foo" posts to SERVER_URL followed directly by "foo", with no
		// separator added.
		get { return NetworkingProperties.SERVER_URL + serviceName; }
	}
	
	private void CreateRequest(IEnumerable<Pair<string, JSONValue>> keyValuePairs)
	{
		var json = this.CreateRequestBase();
		
		// A null sequence, as passed by the one-argument constructor, leaves only the session
		// token.
		if (keyValuePairs != null)
		{
			foreach (var valuePair in keyValuePairs)
			{
				json.Add(valuePair.First, valuePair.Second);
			}
		}
		
		this.SetPostDataFromJson(json);
	}
}
