ID	name	icon	power	des
1		card_1	0	
2		card_2	1	
3		card_3	2	
4		card_4	3	
5		card_5	5	
6		card_6	99999	
