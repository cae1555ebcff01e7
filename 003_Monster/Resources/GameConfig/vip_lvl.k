ID	next_lv	need_gold	vip_lvl	drop_add	weapon_power	des
0	1	100	VIP0	0	0	
1	2	200	VIP1	0	1	
2	3	300	VIP2	0	2	
3	4	400	VIP3	0	3	
4	5	500	VIP4	0	4	
5	6	600	VIP5	0	5	
6	7	700	VIP6	0	6	
7	7	800	VIP7	0	7	
