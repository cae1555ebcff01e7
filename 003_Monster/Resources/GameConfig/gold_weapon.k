ID	fate	fate1	weight	weight1	lock_gold	name	ratio	gold_value
1	1	1	1	1	1000		1	1
2	1	1	1	1	2000		2	2
3	1	1	1	1	3000		3	3
