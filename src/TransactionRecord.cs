/*
 * Saved state of one purchase: its deal id, what was bought, and how many validation requests were
 * sent for it.
 */
using System;

public enum TransactionState { NotDeal, Todo, Done }

[Serializable]
public class TransactionRecord {
	public TransactionState state;
	public ShopIAPItem detail;
	public int fish;
	public string dealID;
	public int requestCount;
}
