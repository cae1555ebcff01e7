ID	name	power3	power4	power5	power6	power7	power8	rate	icon
1		1	2	3	4	5	6		x_1
2		1	2	3	4	5	6		x_2
3		1	2	3	4	5	6		x_3
4		1	2	3	4	5	6		x_4
5		1	2	3	4	5	6		x_5
