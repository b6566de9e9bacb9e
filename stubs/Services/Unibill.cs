// Stand-in for the Unibill billing library: Unibiller reads its inventory from
// unibillInventory.xml beside it and answers every purchase unpaid. Every call is recorded in
// Calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public enum UnibillState
{
	SUCCESS
}

public class PurchasableItem
{
	public string Id { get; internal set; }
	public string name { get; internal set; }
	public string localizedTitle { get; internal set; }
	public string localizedDescription { get; internal set; }
	public string localizedPriceString { get; internal set; }
	public string receipt { get; internal set; }
	internal bool consumable;
}

public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; internal set; }
}

public static class Unibiller
{
	public static readonly List<string> Calls = new List<string>();

	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseFailed;
	// Nobody can cancel here, so this one is never raised.
#pragma warning disable CS0067
	public static event Action<PurchasableItem> onPurchaseCancelled;
#pragma warning restore CS0067

	static List<PurchasableItem> items = new List<PurchasableItem>();

	// The game passes no products of its own; the inventory comes from the file.
	public static void Initialise(List<PurchasableItem> runtimeProducts)
	{
		Record("Initialise");
		items = new List<PurchasableItem>();
		XmlDocument doc = new XmlDocument();
		doc.Load(Path.Combine(AppContext.BaseDirectory, "Services", "unibillInventory.xml"));
		foreach(XmlElement e in doc.DocumentElement.GetElementsByTagName("item"))
		{
			PurchasableItem item = new PurchasableItem();
			item.Id = e.GetAttribute("id");
			item.consumable = e.GetAttribute("type") == "Consumable";
			item.name = e["title"].InnerText;
			item.localizedTitle = e["title"].InnerText;
			item.localizedDescription = e["description"].InnerText;
			item.localizedPriceString = e["price"].InnerText;
			items.Add(item);
		}
		if(onBillerReady != null)
			onBillerReady(UnibillState.SUCCESS);
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		foreach(PurchasableItem item in items)
			if(item.Id == id)
				return item;
		return null;
	}

	public static PurchasableItem[] AllConsumablePurchasableItems
	{
		get { return items.FindAll(i => i.consumable).ToArray(); }
	}

	// There is no store to pay in, so every purchase fails.
	public static void initiatePurchase(string id, string payload)
	{
		Record("initiatePurchase " + id);
		if(onPurchaseFailed != null)
			onPurchaseFailed(GetPurchasableItemById(id));
	}

	public static void restoreTransactions()
	{
		Record("restoreTransactions");
	}

	// For tests only: completes a purchase as a paying store would. Nothing in the game or the
	// host calls it.
	public static void CompletePurchaseForTest(string id)
	{
		Record("CompletePurchaseForTest " + id);
		PurchasableItem item = GetPurchasableItemById(id);
		item.receipt = "test receipt";
		if(onPurchaseCompleteEvent != null)
			onPurchaseCompleteEvent(new PurchaseEvent { PurchasedItem = item });
	}

	static void Record(string call)
	{
		Calls.Add(call);
		Debug.Log("Unibiller: " + call);
	}
}
