/*
 * Builds a member profile as a JsonObject keyed by short codes, through a Builder used the same
 * way as Item's. The enums carry numeric codes, e.g. Generation.Thirties is 30. They are cast to
 * int before being stored, because JsonObject writes only int, float and double as bare numbers.
 */
using UnityEngine;
using Nex8Tracking.Internal.Serialize;

namespace Nex8Tracking
{
	public sealed class Member : JsonObject
	{
		public enum Sex
		{
			Male = 1,
			Female = 2,
		}

		public enum Generation
		{
			Tenth = 10,
			Twenties = 20,
			Thirties = 30,
			Forties = 40,
			Fifties = 50,
			Sixties = 60,
			SeventiesOver = 70,
		}

		private Member (Builder builder)
		{
			// Sex is always written, and when left unset it is 0, which matches neither Male nor
			// Female.
			Put ("sx", (int)builder.Sex);
			// An unset Generation is 0 and is left out, and BirthTime likewise uses int.MinValue
			// as its unset marker.
			if (builder.Generation != 0) {
				Put ("gn", (int)builder.Generation);
			}
			if (builder.BirthTime != int.MinValue) {
				Put ("bt", builder.BirthTime);
			}
			Put ("oc", builder.Occupation);
			Put ("pf", builder.Residence);
			Put ("ac", builder.AccountId);
		}

		public class Builder
		{
			/// <summary>
			/// With no initializer, both enums start at 0, a value neither enum names.
			/// </summary>
			private Sex sex;
			private Generation generation;
			private int birthTime = int.MinValue;
			private string occupation = string.Empty;
			private string residence = string.Empty;
			private string accountId = string.Empty;

			public Builder ()
			{
			}

			public Builder SetSex (Sex sex)
			{
				this.sex = sex;
				return this;
			}

			public Builder SetGeneration (Generation generation)
			{
				this.generation = generation;
				return this;
			}

			public Builder SetBirthTime (int birthTime)
			{
				this.birthTime = birthTime;
				return this;
			}

			public Builder SetOccupation (string occupation)
			{
				this.occupation = occupation;
				return this;
			}

			public Builder SetResidence (string residence)
			{
				this.residence = residence;
				return this;
			}

			public Builder SetAccountId (string accountId)
			{
				this.accountId = accountId;
				return this;
			}

			public Member Build ()
			{
				return new Member(this);
			}

			internal Sex Sex {
				get {
					return sex;
				}
			}

			internal Generation Generation {
				get {
					return generation;
				}
			}

			internal int BirthTime {
				get {
					return birthTime;
				}
			}

			internal string Occupation {
				get {
					return occupation;
				}
			}

			internal string Residence {
				get {
					return residence;
				}
			}

			internal string AccountId {
				get {
					return accountId;
				}
			}
		}
	}
}
