ID	gold_bet	gold_jackpot3	gold_jackpot4	gold_jackpot5	gold_jackpot6	gold_jackpot7	gold_jackpot8	vip_lvl
1	50	1	2	3	4	5	6	0
2	100	1	2	3	4	5	6	0
3	150	1	2	3	4	5	6	0
