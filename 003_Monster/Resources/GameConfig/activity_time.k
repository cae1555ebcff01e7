ID	is_open	is_showing	startweek	time1	endweek	time2	des	login_showing
1	1	1						1
2	1	1						2
3	1	1						3
4	1	1						0
8	1	1						0
9	1	1						4
10	1	1						0
11	1	1						0
12	1	1						0
13	1	1						0
14	1	1						0
15	1	1						0
