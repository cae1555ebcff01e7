ID	gold_bet	rate1	rate2	rate3	vip_lvl
1	100	1	1	1	0
2	200	1	1	1	0
3	300	1	1	1	3
