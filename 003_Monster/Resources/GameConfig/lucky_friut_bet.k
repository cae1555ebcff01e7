ID	gold_bet	total_gold	vip_lvl
1	100	0	0
2	200	10000	0
3	300	20000	3
