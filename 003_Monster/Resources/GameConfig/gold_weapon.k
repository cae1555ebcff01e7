ID	fate	fate1	weight	weight1	lock_gold	name	ratio	gold_value
100	1	1	1	1	0		1	100
200	1	1	1	1	300		2	200
500	1	1	1	1	1000		5	500
1000	1	1	1	1	5000		10	1000
