/*
 * Received ability targeting data: receiver uid, ability, card, library type, select count and
 * chosen cards.
 */
using UnityEngine;

public struct InGameAbillityTarget {
	public int _recvuid;
	public int _recv_abilityindex;
	public int _recv_card_index;
	public int _recv_card_uniq;
	public int _recv_lib_type;
	public int _recv_select_count;
	public UserCard[] selectCards;
}
