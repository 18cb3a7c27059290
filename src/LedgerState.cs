// The ledger (stats book) in the Theater: where LedgerController is in opening, paging and closing.
public enum LedgerState {
	Closed,
	FirstOpened,
	Transition,
	Menu,
	Worlds,
	DevRequests,
	Leaving
}
