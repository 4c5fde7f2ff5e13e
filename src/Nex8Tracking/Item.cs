/*
 * Builds one item as a JsonObject whose keys are fixed short codes, so ToJsonString yields the
 * item's JSON. Only Builder.Build can construct it, copying the builder's current values, and the
 * builder can be changed and built again for further items. Every string key is always written:
 * empty unless set, and null if set to null. The five numeric fields use MinValue as an unset
 * marker and are left out until a setter stores another value.
 */
using UnityEngine;
using Nex8Tracking.Internal.Serialize;

namespace Nex8Tracking
{
	public sealed class Item : JsonObject
	{
		private Item (Builder builder)
		{
			// Keys go into a dictionary, so their order in the output follows the dictionary, not
			// the order of these calls.
			Put ("ec1", builder.Category1);
			Put ("ec2", builder.Category2);
			Put ("ec3", builder.Category3);
			Put ("en", builder.Name);
			Put ("ew", builder.WebUrl);
			Put ("eu", builder.UrlScheme);
			Put ("ei", builder.Code);
			Put ("es", builder.Sku);
			Put ("ee", builder.Explanation);
			Put ("ecy", builder.Currency);
			Put ("ei1", builder.LargeImageUrl);
			Put ("ei2", builder.SmallImageUrl);
			// int.MinValue marks an unset stock, so an explicit SetStock(int.MinValue) is omitted
			// too. Zero and negative values are written, e.g. "est": 0.
			if (builder.Stock != int.MinValue) {
				Put ("est", builder.Stock);
			}
			if (builder.Quantity != int.MinValue) {
				Put ("eq", builder.Quantity);
			}
			// Doubles are written with a point regardless of culture, so SetCostPrice(1.5) gives
			// "ecp": 1.5, and double.MinValue drops the key.
			if (builder.CostPrice != double.MinValue) {
				Put ("ecp", builder.CostPrice);
			}
			if (builder.UnitPrice != double.MinValue) {
				Put ("eup", builder.UnitPrice);
			}
			if (builder.AmountPrice != double.MinValue) {
				Put ("ea", builder.AmountPrice);
			}
		}
		
		/// <summary>
		/// Each setter stores one value and returns the same builder, so calls chain, and calling a
		/// setter again overwrites the earlier value. The internal getters are read by the Item
		/// constructor.
		/// </summary>
		public class Builder
		{
			private string category1 = string.Empty;
			private string category2 = string.Empty;
			private string category3 = string.Empty;
			private string name = string.Empty;
			private string webUrl = string.Empty;
			private string urlScheme = string.Empty;
			private string code = string.Empty;
			private string sku = string.Empty;
			private string explanation = string.Empty;
			private string currency = string.Empty;
			private string largeImageUrl = string.Empty;
			private string smallImageUrl = string.Empty;
			/// <summary>
			/// These MinValue defaults are the unset markers the Item constructor tests for.
			/// </summary>
			private int stock = int.MinValue;
			private int quantity = int.MinValue;
			private double costPrice = double.MinValue;
			private double unitPrice = double.MinValue;
			private double amountPrice = double.MinValue;
			
			public Builder ()
			{
			}
			
			public Builder SetCategory1 (string category1)
			{
				this.category1 = category1;
				return this;
			}
			
			public Builder SetCategory2 (string category2)
			{
				this.category2 = category2;
				return this;
			}
			
			public Builder SetCategory3 (string category3)
			{
				this.category3 = category3;
				return this;
			}
			
			public Builder SetName (string name)
			{
				this.name = name;
				return this;
			}
			
			public Builder SetWebSiteUrl (string webUrl)
			{
				this.webUrl = webUrl;
				return this;
			}
			
			public Builder SetAppUrlScheme (string urlScheme)
			{
				this.urlScheme = urlScheme;
				return this;
			}
			
			public Builder SetCode (string code)
			{
				this.code = code;
				return this;
			}
			
			public Builder SetSku (string sku)
			{
				this.sku = sku;
				return this;
			}
			
			public Builder SetExplanation (string explanation)
			{
				this.explanation = explanation;
				return this;
			}
			
			public Builder SetCurrency (string currency)
			{
				this.currency = currency;
				return this;
			}
			
			public Builder SetLargeImageUrl (string largeImageUrl)
			{
				this.largeImageUrl = largeImageUrl;
				return this;
			}
			
			public Builder SetSmallImageUrl (string smallImageUrl)
			{
				this.smallImageUrl = smallImageUrl;
				return this;
			}
			
			public Builder SetStock (int stock)
			{
				this.stock = stock;
				return this;
			}

			public Builder SetQuantity (int quantity)
			{
				this.quantity = quantity;
				return this;
			}
			
			public Builder SetAmountPrice (double amountPrice)
			{
				this.amountPrice = amountPrice;
				return this;
			}
			
			public Builder SetUnitPrice (double unitPrice)
			{
				this.unitPrice = unitPrice;
				return this;
			}
			
			public Builder SetCostPrice (double costPrice)
			{
				this.costPrice = costPrice;
				return this;
			}
			
			/// <summary>
			/// Each call returns a new Item, so items built earlier keep their values when the
			/// builder changes afterwards.
			/// </summary>
			public Item Build ()
			{
				return new Item(this);
			}
			
			internal string Category1 {
				get {
					return category1;
				}
			}
			
			internal string Category2 {
				get {
					return category2;
				}
			}
			
			internal string Category3 {
				get {
					return category3;
				}
			}
			
			internal string Name {
				get {
					return name;
				}
			}
			
			internal string WebUrl {
				get {
					return webUrl;
				}
			}
			
			internal string UrlScheme {
				get {
					return urlScheme;
				}
			}
			
			internal string Code {
				get {
					return code;
				}
			}
			
			internal string Sku {
				get {
					return sku;
				}
			}

			internal string Explanation {
				get {
					return explanation;
				}
			}
			
			internal string Currency {
				get {
					return currency;
				}
			}
			
			internal string LargeImageUrl {
				get {
					return largeImageUrl;
				}
			}
			
			internal string SmallImageUrl {
				get {
					return smallImageUrl;
				}
			}
			
			internal int Stock {
				get {
					return stock;
				}
			}
			
			internal int Quantity {
				get {
					return quantity;
				}
			}
			
			internal double CostPrice {
				get {
					return costPrice;
				}
			}
			
			internal double UnitPrice {
				get {
					return unitPrice;
				}
			}
			
			internal double AmountPrice {
				get {
					return amountPrice;
				}
			}
		}
	}
}
