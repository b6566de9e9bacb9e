/*
 * Plain holder for a store product's localized title, description, price text and id.
 */
using UnityEngine;

public class ProductContainer
{
	public string title = string.Empty;
	public string desc = string.Empty;
	public string price = string.Empty;
	public string id = string.Empty;
	
	public ProductContainer(string _title, string _desc, string _price, string _id)
	{
		title = _title;
		desc = _desc;
		price = _price;
		id = _id;
	}
}
