/*
 * Serializable record of a store product. The public identifier, callback object and message are
 * the fields Unity serializes; availability, count, title and price data are set through
 * properties. The price reads $1.99 until assigned.
 */
using UnityEngine;
using System;

[Serializable]
public class Pack {
	public string productIdentifier;
	
	bool available;
	int count;
	public GameObject purchaseCallbackObject;
	public string purchaseMessage;
	string title;
	string currencySymbol;
	string currencyCode;
	string formattedPrice = "$1.99";
	
	/// <summary>
	/// Lowercases on every read; a null productIdentifier throws NullReferenceException.
	/// </summary>
	public string ProductIdentifier { get { return productIdentifier.ToLower(); } }
	public bool Available { get { return available; } set { available = value; } }
	public int Count { get { return count; } set { count = value; } }
	public string Title { get { return title; } set { title = value; } }
	public string CurrencySymbol { get { return currencySymbol; } set { currencySymbol = value; } }
	public string CurrencyCode { get { return currencyCode; } set { currencyCode = value; } }
	public string FormattedPrice { get { return formattedPrice; } set { formattedPrice = value; } }
}
