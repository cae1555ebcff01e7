ID	gold_bet	gold_jackpot	vip_lvl
1	100	1	0
2	200	2	0
3	300	3	3
