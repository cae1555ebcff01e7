ID	gold_bet	rate2	rate3	rate4	rate5	vip_lvl
1	100	1	1	1	1	0
2	200	1	1	1	1	0
3	300	1	1	1	1	0
