/*
 * Keeps access cards in a static list that mirrors the Cards table and links each card to at most
 * one employee. Select reloads all rows and reconnects each card to the employee found by id,
 * adding the card to that employee's mCards. Set and Free move a card between owners through Clear
 * and then rewrite the full row. Clear must run before a card is reassigned, so that the previous
 * employee's mCards drops it. CardSort orders cards by their zero-padded virtual number.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace PelviRel
{
	public class Card : SqlBase
	{
		public enum Base { Number = 0, VirtualNumber = 1, Type = 2, Employee = 3, LastDateTime = 4, LastEvent = 5, LastOrderDateTime = 6, LastOrderEvent = 7, UseCount = 8 };

		private static string mTable = "Cards";
		private static string[] mFields = new string[] { "Number", "VirtualNumber", "Type", "Employee", "LastDateTime", "LastEvent", "UseCount" };

		public static List<Card> mList = new List<Card> ();
		/// <summary>
		/// Width of the zero-padded VirtualNumber that Add builds from a card number.
		/// </summary>
		public static int mDigits = 3;
		public static long mUpdated = 0;

		//========================================================================================================================

		public long mNumber;
		public string mVirtualNumber;
		public string VirtualNumber
		{
			get { return mVirtualNumber; }
		}
		public Employee mEmployee;
		/// <summary>
		/// The same fixed early date that Clear restores, used for a card with no recorded use.
		/// </summary>
		public DateTime mLastDateTime = new DateTime (1900, 1, 1);
		public Event.Type mLastEvent;
		public int mUseCount;
		public int mType;

		public Card ()
		{
			mBase = new string[mFields.Length];
			mData = new string[mFields.Length];
		}

		/// <summary>
		/// Turns one field into column text; a card with no employee stores an empty string in the
		/// Employee column.
		/// </summary>
		protected override void SetData (int index)
		{
			switch ((Card.Base)index)
			{
			case Base.Number:
				mData[0] = mNumber.ToString();
				break;
			case Base.VirtualNumber:
				mData[1] = mVirtualNumber;
				break;
			case Base.Type:
				mData[2] = mType.ToString ();
				break;
			case Base.Employee:
				mData[3] = mEmployee != null ? mEmployee.mId.ToString() : "";
				break;
			case Base.LastDateTime:
				mData[4] = Helper.ToDateTime (mLastDateTime);
				break;
			case Base.LastEvent:
				mData[5] = ((int)mLastEvent).ToString();
				break;
			case Base.LastOrderDateTime:
				mData[6] = mUseCount.ToString();
				break;
			}
		}

		/// <summary>
		/// Detaches the card from any previous owner and resets its last-use data, then links the
		/// new employee on both sides and writes the full row.
		/// </summary>
		public void Set (Employee employee)
		{
			Clear ();
			mEmployee = employee;
			mEmployee.mCards.Add (this);
			Update ();
		}

		public void Free ()
		{
			Clear ();
			Update ();
		}

		/// <summary>
		/// Unlinks the owner on both sides and resets last date, last event and use count in memory
		/// only; Set, Free and Delete do the table write afterwards.
		/// </summary>
		public void Clear ()
		{
			if (mEmployee!=null)
			{
				mEmployee.mCards.Remove (this);
				mEmployee = null;
			}
			mLastDateTime = new DateTime (1900, 1, 1);
			mLastEvent = Event.Type.Entry;
			mUseCount = 0;
			Helper.SetUpdated (ref mUpdated);
		}

		//========================================================================================================================

		public void Insert()
		{
			base.Insert (mTable, mFields, base.SetData());
			mList.Add(this);
		}

		public void Update()
		{
			base.Update (mTable, mFields, base.SetData());
		}

		public void Update(Base index)
		{
			SetData ((int) index);
			base.Update(mTable, mFields, (int) index);
		}

		public void Delete()
		{
			// Clears first so the owner's mCards no longer holds a card whose row is being
			// removed.
			Clear ();
			base.Delete(mTable);
			mList.Remove(this);
		}

		//========================================================================================================================

		public static void Select()
		{
			if (!SqlBase.Select(mTable, mFields)) return;
			// Existing cards are detached from their employees before the list is dropped, so
			// employees keep no cards from an earlier load.
			foreach (Card card in mList)
				card.Clear();
			mList.Clear();
			while (SqlBase.Read())
			{
				Card card = new Card();
				// Column 0 is the id, so the fields follow one index later; an owner id that
				// Employee.Get does not find leaves the card free.
				card.mId = SqlBase.GetInt(0);
				card.mNumber = SqlBase.GetLong(1);
				card.mVirtualNumber = SqlBase.GetString(2);
				card.mType = SqlBase.GetByte(3);
				card.mEmployee = Employee.Get(SqlBase.GetInt(4));
				card.mLastDateTime = SqlBase.GetDateTime(5);
				card.mLastEvent = (Event.Type)SqlBase.GetByte(6);
				card.mUseCount = SqlBase.GetInt(7);
				if (card.mEmployee != null)
					card.mEmployee.mCards.Add (card);
				card.SetBase(card.SetData());
				mList.Add(card);
			}
			SqlBase.CloseSelect();
		}
		
		public static void Add (List<int> numbers)
		{
			// Numbers already on a card are skipped. A new card gets type 1 and a virtual number
			// padded to mDigits, so 7 with mDigits 3 becomes "007", and is inserted into both the
			// table and mList.
			foreach (int number in numbers)
				if (!Exist (number))
				{
					Card card = new Card ();
					card.mNumber = number;
					card.mVirtualNumber = number.ToString ("D" + mDigits);
					card.mType = 1;
					card.Insert ();
				}
		}

		public static Card Get (int id)
		{
			foreach (Card card in mList)
				if (card.mId == id) return card;
			return null;
		}

		/// <summary>
		/// A card counts as free when it has no employee.
		/// </summary>
		public static List<Card> GetFree ()
		{
			List<Card> cards = new List<Card> ();
			foreach (Card card in mList)
				if (card.mEmployee == null) cards.Add (card);
			return cards;
		}

		public static bool Exist (int number)
		{
			foreach (Card card in mList)
				if (card.mNumber == number) return true;
			return false;
		}
	}

	public class CardSort : IComparer<Card>
	{
		public CardSort ()
		{
		}

		/// <summary>
		/// Compares the padded numbers as strings, which follows numeric order while they share one
		/// width, so "009" sorts before "010".
		/// </summary>
		public int Compare(Card x, Card y)
		{
			return x.mVirtualNumber.CompareTo(y.mVirtualNumber);
		}
	}

}
